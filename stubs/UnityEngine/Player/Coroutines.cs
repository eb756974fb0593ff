// Part of the Unity engine stand-in: coroutines (null, WaitForSeconds, nested IEnumerator, Coroutine, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 协程调度：每帧在 Update 之后继续 </summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            Step(coroutine);
            if (!coroutine.Done)
            {
                _running.Add(coroutine);
            }
            return coroutine;
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (c.Owner == owner && c.Root == routine) Stop(c);
            }
        }

        public static void Stop(Coroutine coroutine)
        {
            if (coroutine == null) return;
            coroutine.Done = true;
            _running.Remove(coroutine);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (c.Owner == owner) Stop(c);
            }
        }

        /// <summary> 帧内继续所有等待结束的协程 </summary>
        public static void ResumePhase()
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (c.Done || Player.FrameCount < c.ResumeFrame || !IsReady(c.WaitFor)) continue;
                Step(c);
                if (c.Done) _running.Remove(c);
            }
        }

        private static bool IsReady(object waitFor)
        {
            switch (waitFor)
            {
                case WaitForSeconds wait:
                    return Time.time >= wait.ResumeTime;
                case Coroutine other:
                    return other.Done;
                case AsyncOperation operation:
                    operation.WaitUntilDone();
                    return operation.isDone;
                // Any other yielded value, such as WaitForEndOfFrame, just waits one frame here;
                // Unity resumes WaitForEndOfFrame at the end of the same frame.
                default:
                    return true;
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) c.Done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    wait.ResumeTime = Time.time + wait.Seconds;
                }
                c.WaitFor = current;
                c.ResumeFrame = Player.FrameCount + 1;
                return;
            }
        }
    }
}
