// Stand-in for the Facebook SDK for Unity (sign-in service and a server): the results handed to callbacks.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        // Null when the call went through.
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
        // The picture, for picture requests.
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal sealed class FacebookResult : IGraphResult, ILoginResult, IAppRequestResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public Texture2D Texture { get; set; }
    }
}
