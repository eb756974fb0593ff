// Stand-in for UnityEngine.TouchPhase (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 触摸阶段 </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
    }
}
