// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler (Unity engine stand-in).
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
