// Stand-in for UnityEngine.Coroutine (Unity engine stand-in).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 运行中的协程 </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object WaitFor;
        internal int ResumeFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner;
            Root = root;
            Stack.Push(root);
        }
    }
}
