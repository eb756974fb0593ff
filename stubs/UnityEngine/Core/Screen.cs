// Stand-in for UnityEngine.Screen (Unity engine stand-in): a 1920x1080 screen.
namespace UnityEngine
{
    /// <summary> 屏幕 </summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed in this stub; Unity reports the current screen or window width.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;
    }
}
