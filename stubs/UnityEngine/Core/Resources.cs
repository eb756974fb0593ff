// Stand-in for UnityEngine.Resources (Unity engine stand-in): views (.json), text (.json/.txt) and sounds (.wav)
// from the Resources folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary> 资源加载 </summary>
    public static class Resources
    {
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Only GameObject, TextAsset and AudioClip load here and other types give null, while
        /// Unity loads any asset type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject))
            {
                return Views.Load(path);
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                string file = Path.Combine(Root, path + ".json");
                if (!File.Exists(file)) file = Path.Combine(Root, path + ".txt");
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
            }
            if (systemTypeInstance == typeof(AudioClip))
            {
                string file = Path.Combine(Root, path + ".wav");
                return File.Exists(file) ? AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(file)) : null;
            }
            return null;
        }

        /// <summary>
        /// Frees nothing here, unlike Unity, which unloads assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            Views.Unload(assetToUnload);
        }
    }
}
