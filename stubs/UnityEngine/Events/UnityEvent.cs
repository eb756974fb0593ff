// Stand-in for UnityEngine.Events.UnityEvent (Unity engine stand-in).
using System;

namespace UnityEngine.Events
{
    /// <summary> 无参事件 </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            // Only persistent calls run here; Unity also calls listeners added at runtime.
            InvokePersistent();
        }
    }
}
