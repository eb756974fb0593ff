// Stand-in for UnityEngine.AsyncOperation (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 异步操作；帧循环会等待未完成的操作 </summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub, while in Unity it stays false until the operation finishes.
        /// </summary>
        public virtual bool isDone => true;

        internal virtual void WaitUntilDone()
        {
        }
    }
}
