using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// Callback invoked with a result of type R.
	/// </summary>
	public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>
		/// Called when the <seealso cref="Result" /> is ready.
		/// </summary>
		/// <remarks>
		/// Called when the <seealso cref="Result" /> is ready.
		/// </remarks>
		/// <param name="arg_Result_1">the result from the API.</param>

		void onResult(R arg_Result_1);
	}
}
