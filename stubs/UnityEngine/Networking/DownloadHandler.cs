// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine stand-in).
namespace UnityEngine.Networking
{
    /// <summary> 下载内容 </summary>
    public sealed class DownloadHandler
    {
        public string text { get; internal set; } = string.Empty;
    }
}
