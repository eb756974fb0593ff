// Stand-in for UnityEngine.Events.UnityEvent (Unity engine stand-in).
using System;

namespace UnityEngine.Events
{
    /// <summary> 无参事件 </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call)
        {
            _listeners += call;
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners -= call;
        }

        public void Invoke()
        {
            InvokePersistent();
            _listeners?.Invoke();
        }
    }
}
