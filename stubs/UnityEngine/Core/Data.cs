// Stand-in for Unity's UnityEngine.PlayerPrefs, Resources and JsonUtility (engine; not rebuilt): PlayerPrefs live in
// a file under Application.persistentDataPath; Resources reads the placeholder files under Resources.root;
// JsonUtility hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, int> s_Ints;
        static string s_LoadedFrom;

        static Dictionary<string, int> Ints
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (s_Ints == null || s_LoadedFrom != file)
                {
                    s_LoadedFrom = file;
                    s_Ints = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) ?? new Dictionary<string, int>()
                        : new Dictionary<string, int>();
                }
                return s_Ints;
            }
        }

        static void Write()
        {
            File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(s_Ints));
        }

        public static int GetInt(string key)
        {
            return Ints.TryGetValue(key, out int v) ? v : 0;
        }

        /// <summary>
        /// Unity writes PlayerPrefs to disk on Save or on quit; here every SetInt, and every
        /// DeleteKey that removes a key, writes the file at once.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            Write();
        }

        public static void DeleteKey(string key)
        {
            if (Ints.Remove(key)) Write();
        }

        internal static void ClearCache()
        {
            s_Ints = null;
            s_LoadedFrom = null;
        }
    }

    public static class Resources
    {
        // Folder of placeholder assets; a file's name without extension is the asset's name.
        public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            string file = FindFile(path);
            return file == null ? null : Asset<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<string> files = new List<string>();
            string dir = Path.Combine(root, path);
            if (Directory.Exists(dir))
            {
                files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")));
            }
            string single = FindFile(path);
            if (single != null) files.Add(single);
            files.Sort(StringComparer.Ordinal);
            List<T> assets = new List<T>();
            foreach (string f in files)
            {
                T a = Asset<T>(f);
                if (a != null) assets.Add(a);
            }
            return assets.ToArray();
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            string name = Path.GetFileName(full);
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
            }
            return null;
        }

        static T Asset<T>(string file) where T : Object
        {
            if (s_Loaded.TryGetValue((file, typeof(T)), out Object cached)) return (T)cached;
            // Unity loads prefabs as GameObject and their components; here those types and
            // abstract ones give null, and other types give a blank object named after the file.
            if (typeof(T).IsAbstract || typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(GameObject)) return null;
            T asset = (T)Runtime.CreateInstance(typeof(T));
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_Loaded[(file, typeof(T))] = asset;
            return asset;
        }

        internal static void ClearCache()
        {
            s_Loaded.Clear();
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString
        };

        /// <summary>
        /// Unlike Unity's JsonUtility, this fills public properties as well, and leaves private
        /// [SerializeField] fields unset, since System.Text.Json reads only public members.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }
}
