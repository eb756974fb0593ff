// Stand-in for UnityEngine.Application (Unity engine stand-in).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary> 应用信息 </summary>
    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }
}
