// Part of the Unity engine stand-in: script messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary> 脚本生命周期：按 Unity 的顺序发送消息 </summary>
    internal static class Lifecycle
    {
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                _behaviours.Add(behaviour);
            }
        }

        /// <summary> 使对象树的脚本状态与激活状态一致（Awake/OnEnable/OnDisable） </summary>
        public static void Sync(GameObject go)
        {
            if (go == null || go._scene == null || Scenes.IsBuilding(go._scene)) return;
            SyncTree(go);
        }

        private static void SyncTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._destroyed || go._destroyed) continue;
                if (go.activeInHierarchy && !mb._awoken)
                {
                    mb._awoken = true;
                    Send(mb, "Awake");
                }
                bool live = go.activeInHierarchy && mb.enabled && !mb._destroyed;
                if (live && !mb._live)
                {
                    mb._live = true;
                    Send(mb, "OnEnable");
                }
                else if (!live && mb._live)
                {
                    mb._live = false;
                    Send(mb, "OnDisable");
                }
                if (!go.activeInHierarchy)
                {
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        public static void StartPhase()
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._live && !mb._started && !mb._destroyed)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
        }

        /// <summary>
        /// Each frame sends only Update, while Unity also sends FixedUpdate and LateUpdate.
        /// </summary>
        public static void UpdatePhase()
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._live && mb._started && !mb._destroyed)
                {
                    Send(mb, "Update");
                }
            }
        }

        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed || _destroyQueue.Contains(obj)) return;
            _destroyQueue.Add(obj);
        }

        /// <summary> 帧末尾执行 Destroy </summary>
        public static void DestroyPhase()
        {
            foreach (Object obj in _destroyQueue.ToArray())
            {
                if (obj is GameObject go)
                {
                    DestroyNow(go);
                }
                else if (obj is Component c && !c._destroyed)
                {
                    DestroyComponent(c);
                    c.gameObject._components.Remove(c);
                }
            }
            _destroyQueue.Clear();
            _behaviours.RemoveAll(b => b._destroyed);
        }

        public static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            go.transform.Siblings().Remove(go.transform);
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go._destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._live)
                {
                    mb._live = false;
                    Send(mb, "OnDisable");
                }
                Coroutines.StopAll(mb);
                if (mb._awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c._destroyed = true;
        }

        /// <summary> 调用脚本消息；异常像 Unity 一样记录后继续 </summary>
        public static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method == null) return;
            // The return value is dropped, so an IEnumerator Start only creates its enumerator and
            // never runs its body, whereas Unity runs such a Start as a coroutine.
            Invoke(method, target, args);
        }

        public static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            if (_messages.TryGetValue((type, message + argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            _messages[(type, message + argCount)] = found;
            return found;
        }

        public static object Invoke(MethodBase method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
