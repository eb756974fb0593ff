// Stand-in for UnityEngine.TextAsset (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 文本资源 </summary>
    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
