// Stand-in for UnityEngine.WaitForSeconds (Unity engine stand-in): counts game time.
namespace UnityEngine
{
    /// <summary> 等待若干秒（游戏时间） </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        internal float ResumeTime;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
