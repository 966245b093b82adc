// Stand-in for Unity's UnityEngine.Application, Screen, SystemInfo and Debug (engine; not rebuilt): a 1080x1920
// phone whose save folder and battery level the host sets; log lines go to standard output.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null) SetPersistentDataPath(Path.Combine(AppContext.BaseDirectory, "persistent"));
                return s_PersistentDataPath;
            }
        }

        // Host: the folder that holds save data (created if missing).
        public static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = Path.GetFullPath(path);
            Directory.CreateDirectory(s_PersistentDataPath);
        }

        /// <summary>
        /// Starts at 0, whereas Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            // Fixed at ReachableViaLocalAreaNetwork, whereas Unity reports the device's current
            // connection.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL, where Unity would open it in the browser or a matching app.
            Console.Out.WriteLine("Application.OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class SystemInfo
    {
        static float s_BatteryLevel = 1f;

        // The phone's battery charge, 0 to 1.
        public static float batteryLevel
        {
            get { return s_BatteryLevel; }
        }

        // Host: sets the phone's battery charge.
        public static void SetBatteryLevel(float level)
        {
            s_BatteryLevel = level;
        }

        internal static void ResetState()
        {
            s_BatteryLevel = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        internal static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
