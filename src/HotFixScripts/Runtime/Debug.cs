/*
 * Logging wrappers over UnityEngine.Debug.Log that can wrap a message in rich-text colour and bold
 * tags. The bold overload adds the b tags first and then passes the message to the colour
 * overload, so bold sits inside the colour tag.
 */
using UnityEngine;

namespace Candy
{
    /// <summary>
    /// 日志：通过 UnityEngine.Debug 输出，可带富文本颜色与粗体
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Log(object message, Color color)
        {
            UnityEngine.Debug.Log("<color=#" + ToHex(color) + ">" + message + "</color>");
        }

        public static void Log(object message, Color color, bool isBold)
        {
            Log(isBold ? "<b>" + message + "</b>" : message, color);
        }

        // 颜色转为 RRGGBBAA
        private static string ToHex(Color color)
        {
            return ToByte(color.r) + ToByte(color.g) + ToByte(color.b) + ToByte(color.a);
        }

        private static string ToByte(float value)
        {
            // Each channel is clamped to 0..1, scaled to 0..255, rounded and written as two hex
            // digits. For example, 0.5 gives 127.5, which Math.Round rounds to even as 128,
            // written 80; opaque red gives FF0000FF.
            return ((int)System.Math.Round(Mathf.Clamp01(value) * 255f)).ToString("X2");
        }
    }
}
