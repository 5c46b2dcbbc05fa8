// Stand-in for Unity's PlayerPrefs (UnityEngine can't be had here): key/value settings kept in a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in memory, read lazily from Host.DataPath/PlayerPrefs.json; Save writes the file. A key has one type.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;

        static string FilePath
        {
            get { return Path.Combine(Host.DataPath, "PlayerPrefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.Int.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.Int[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.String.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.String[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Data.Int.Remove(key);
            Data.Float.Remove(key);
            Data.String.Remove(key);
        }

        /// <summary>Writes the file (creating the data folder).</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Host.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Drops the in-memory values, so the next access reads the file again.</summary>
        internal static void Unload()
        {
            s_Store = null;
        }
    }
}
