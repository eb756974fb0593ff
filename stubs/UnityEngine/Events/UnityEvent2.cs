// Stand-in for UnityEngine.Events.UnityEvent<T0, T1> (Unity engine stand-in).
using System;

namespace UnityEngine.Events
{
    /// <summary> 双参数事件 </summary>
    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(arg0, arg1);
        }
    }
}
