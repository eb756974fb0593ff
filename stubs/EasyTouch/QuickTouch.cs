// Stand-in for HedgehogTeam.EasyTouch.QuickTouch (EasyTouch stand-in): raises touch start / end events for a touch
// on its own (UI) object.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    /// <summary> 本对象上的按下/抬起 </summary>
    public class QuickTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class OnTouch : UnityEvent<Gesture>
        {
        }

        public OnTouch onTouchStart = new OnTouch();
        public OnTouch onTouchEnd = new OnTouch();

        public void OnPointerDown(PointerEventData eventData)
        {
            // touchCount is always 1 here; EasyTouch reports the actual touch count.
            onTouchStart.Invoke(new Gesture { position = eventData.position, touchCount = 1 });
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            onTouchEnd.Invoke(new Gesture { position = eventData.position, touchCount = 1 });
        }
    }
}
