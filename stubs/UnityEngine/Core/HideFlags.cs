// Stand-in for UnityEngine.HideFlags (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 隐藏标记：HideInHierarchy 的对象不被 show 列出 </summary>
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
    }
}
