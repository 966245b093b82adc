using System.IO;
using UnityEngine;

public static class GLOBALS
{
	/// <summary>
	/// Built on each read, so it follows persistentDataPath once that is set.
	/// </summary>
	public static string PATH_SAVE_DATA
	{
		get { return Path.Combine(Application.persistentDataPath, "saveData.dat"); }
	}
}
