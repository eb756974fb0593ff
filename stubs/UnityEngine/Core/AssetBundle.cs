// Stand-in for UnityEngine.AssetBundle (Unity engine stand-in): a bundle is a zip file holding one asset (view, text
// or sound) under its Resources path, made from src/Resources at build time; a view's base comes from a loaded bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary> 资源包 </summary>
    public sealed class AssetBundle : Object
    {
        private static readonly List<AssetBundle> _loadedBundles = new List<AssetBundle>();

        private string _assetPath;
        private byte[] _data;
        private Object _asset;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
            using (ZipArchive zip = ZipFile.OpenRead(path))
            using (Stream stream = zip.Entries[0].Open())
            using (MemoryStream data = new MemoryStream())
            {
                stream.CopyTo(data);
                bundle._assetPath = zip.Entries[0].FullName;
                bundle._data = data.ToArray();
            }
            _loadedBundles.Add(bundle);
            return bundle;
        }

        /// <summary> 按名字（不分大小写）和类型取出包中的资源 </summary>
        public Object LoadAsset(string name, Type type)
        {
            string assetName = Path.GetFileNameWithoutExtension(_assetPath);
            if (!string.Equals(name, assetName, StringComparison.OrdinalIgnoreCase)) return null;
            if (_asset == null)
            {
                if (type == typeof(GameObject)) _asset = Views.Load(Path.ChangeExtension(_assetPath, null), ReadView);
                else if (type == typeof(TextAsset)) _asset = new TextAsset(Encoding.UTF8.GetString(_data)) { name = assetName };
                else if (type == typeof(AudioClip)) _asset = AudioClip.FromWav(assetName, _data);
            }
            return _asset;
        }

        // 视图及其 base 从已加载的包中读取
        private static string ReadView(string path)
        {
            foreach (AssetBundle bundle in _loadedBundles)
            {
                if (bundle._assetPath == path + ".json") return Encoding.UTF8.GetString(bundle._data);
            }
            return null;
        }
    }
}
