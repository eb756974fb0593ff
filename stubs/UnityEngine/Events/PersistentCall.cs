// Stand-in for the persistent (view-wired) calls of UnityEngine.Events.UnityEvent (Unity engine stand-in).
using System;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary> 视图中连好的调用：目标对象 + 方法名（方法有参数时传入事件参数） </summary>
    [Serializable]
    public sealed class PersistentCall
    {
        public GameObject target;
        public string method;

        internal void Invoke(object[] args)
        {
            if (target == null) return;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.Name != method) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        Lifecycle.Invoke(m, mb, new object[0]);
                        return;
                    }
                    if (ps.Length == args.Length)
                    {
                        Lifecycle.Invoke(m, mb, args);
                        return;
                    }
                }
            }
            Debug.LogError($"UnityEvent: no method {method} on {target.name}");
        }
    }
}
