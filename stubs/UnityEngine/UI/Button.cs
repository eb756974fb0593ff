// Stand-in for UnityEngine.UI.Button (Unity engine stand-in).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary> 按钮：可交互时点击调用 onClick </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // This stub never looks at eventData, while Unity's Button reacts only to left-button
            // clicks.
            if (IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }
}
