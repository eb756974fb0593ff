// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine stand-in).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
