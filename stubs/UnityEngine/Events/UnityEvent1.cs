// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine stand-in).
using System;

namespace UnityEngine.Events
{
    /// <summary> 单参数事件 </summary>
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private UnityAction<T0> _listeners;

        public void AddListener(UnityAction<T0> call)
        {
            _listeners += call;
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _listeners -= call;
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            _listeners?.Invoke(arg0);
        }
    }
}
