// Stand-in for UnityEngine.MonoBehaviour (Unity engine stand-in): messages are found by name, as in Unity.
using System.Collections;

namespace UnityEngine
{
    /// <summary> 脚本组件 </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _live;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }
    }
}
