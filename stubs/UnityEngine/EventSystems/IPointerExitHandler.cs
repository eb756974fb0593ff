// Stand-in for UnityEngine.EventSystems.IPointerExitHandler (Unity engine stand-in).
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
