// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine stand-in).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
