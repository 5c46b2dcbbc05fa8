// Stand-in for Unity's Resources (UnityEngine can't be had here): assets from the Resources folder of the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads from AppContext.BaseDirectory/Resources by path without extension. A .prefab is a GameObject template
    /// (XML layout, never in the scene); a TextAsset is any file's text; other asset types are blank named assets of
    /// any file at that path. Each asset is cached, so every load of a path gives the same object.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The asset of that type at path, or null when no file fits.</summary>
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = Files(dir).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && AssetType(f, type) != null);
            return file == null ? null : LoadFile(file, type);
        }

        /// <summary>Every asset of type T directly in the folder, in ordinal file-name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            List<T> result = new List<T>();
            if (Directory.Exists(dir))
            {
                foreach (string file in Files(dir))
                {
                    if (AssetType(file, typeof(T)) != null)
                    {
                        result.Add((T)LoadFile(file, typeof(T)));
                    }
                }
            }
            return result.ToArray();
        }

        static IEnumerable<string> Files(string dir)
        {
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta", StringComparison.Ordinal))
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal);
        }

        /// <summary>The asset type a file gives for the requested type, or null when it does not fit.</summary>
        static Type AssetType(string file, Type requested)
        {
            bool prefab = string.Equals(Path.GetExtension(file), ".prefab", StringComparison.OrdinalIgnoreCase);
            if (requested == typeof(Object))
            {
                return prefab ? typeof(GameObject) : typeof(TextAsset);
            }
            if (requested == typeof(GameObject))
            {
                return prefab ? requested : null;
            }
            if (prefab && requested != typeof(TextAsset) || typeof(Component).IsAssignableFrom(requested))
            {
                return null;
            }
            return requested;
        }

        static Object LoadFile(string file, Type requested)
        {
            Type type = AssetType(file, requested);
            string key = type.FullName + "|" + file;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset))
            {
                return asset;
            }
            if (type == typeof(GameObject))
            {
                asset = LayoutLoader.Load(file);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileNameWithoutExtension(file);
                if (asset is TextAsset text)
                {
                    text.text = File.ReadAllText(file);
                }
            }
            s_Cache[key] = asset;
            return asset;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }
    }
}
