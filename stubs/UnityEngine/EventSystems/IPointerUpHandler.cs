// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity engine stand-in).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
