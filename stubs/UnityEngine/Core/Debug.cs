// Stand-in for UnityEngine.Debug (Unity engine stand-in): the console is the player's standard output.
using System;

namespace UnityEngine
{
    /// <summary> 日志 </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Write(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Player.Write("error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Player.Write("exception: " + exception);
        }
    }
}
