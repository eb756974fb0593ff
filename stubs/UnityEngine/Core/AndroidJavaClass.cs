// Stand-in for UnityEngine.AndroidJavaClass (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> Java 类 </summary>
    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
