// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary> 事件基类：调用视图中连好的调用 </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_Calls = new List<PersistentCall>();

        internal void SetPersistentCalls(List<PersistentCall> calls)
        {
            m_Calls = calls;
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_Calls.ToArray())
            {
                call.Invoke(args);
            }
        }
    }
}
