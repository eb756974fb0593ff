// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine stand-in).
using System;

namespace UnityEngine.Events
{
    /// <summary> 单参数事件 </summary>
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
        }
    }
}
