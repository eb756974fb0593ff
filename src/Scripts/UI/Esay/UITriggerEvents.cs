/*
 * Passes the EventSystem's pointer enter, exit, down, up and click callbacks on to UITriggerEvent
 * fields set in the Inspector, sending this component as the sender along with the event data.
 * Setting Interactable to false silences all five handlers without removing any listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UITriggerEvents : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// Unity does not serialize auto-properties, so this starts true on every instance and can only
    /// be changed from code.
    /// </summary>
    public bool Interactable { get; set; } = true;

    public UITriggerEvent OnPointerEnterEvent;
    public UITriggerEvent OnPointerExitEvent;
    public UITriggerEvent OnPointerDownEvent;
    public UITriggerEvent OnPointerUpEvent;
    public UITriggerEvent OnPointerClickEvent;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The invoke is skipped when the field is null or Interactable is false; the other four
        // handlers use the same check.
        if (OnPointerEnterEvent != null && Interactable)
        {
            OnPointerEnterEvent.Invoke(this, eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnPointerExitEvent != null && Interactable)
        {
            OnPointerExitEvent.Invoke(this, eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownEvent != null && Interactable)
        {
            OnPointerDownEvent.Invoke(this, eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointerUpEvent != null && Interactable)
        {
            OnPointerUpEvent.Invoke(this, eventData);
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnPointerClickEvent != null && Interactable)
        {
            OnPointerClickEvent.Invoke(this, eventData);
        }
    }
}
