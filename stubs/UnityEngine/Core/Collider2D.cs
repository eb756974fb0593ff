// Stand-in for UnityEngine.Collider2D (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 2D 碰撞体 </summary>
    public abstract class Collider2D : Behaviour
    {
        internal abstract bool OverlapPoint(Vector2 point);

        internal abstract Vector3 Center { get; }
    }
}
