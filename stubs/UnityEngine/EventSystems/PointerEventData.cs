// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine stand-in).
namespace UnityEngine.EventSystems
{
    /// <summary> 指针事件数据 </summary>
    public sealed class PointerEventData
    {
        public Vector2 position;
    }
}
