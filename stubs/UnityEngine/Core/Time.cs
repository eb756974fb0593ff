// Stand-in for UnityEngine.Time (Unity engine stand-in): a frame is 1/30 s of game time.
namespace UnityEngine
{
    /// <summary> 游戏时间 </summary>
    public static class Time
    {
        internal const float FrameTime = 1f / 30f;

        public static float time { get; internal set; }

        public static float deltaTime => FrameTime;

        public static float realtimeSinceStartup => time;
    }
}
