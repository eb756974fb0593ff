// Stand-in for UnityEngine.Touch (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 一根手指 </summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }
}
