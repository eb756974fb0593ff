// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (Unity engine stand-in).
namespace UnityEngine.Networking
{
    /// <summary> 请求的异步操作：帧循环等它完成 </summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone => webRequest.isDone;

        /// <summary>
        /// Blocks until the reply arrives; Unity never blocks the frame.
        /// </summary>
        internal override void WaitUntilDone()
        {
            webRequest.WaitUntilDone();
        }
    }
}
