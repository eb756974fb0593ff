/*
 * Inspector-assignable event that passes a sender object and its pointer event data.
 */
using UnityEngine.Events;

[System.Serializable]
public class UITriggerEvent : UnityEvent<UnityEngine.Object, UnityEngine.EventSystems.PointerEventData>
{}
