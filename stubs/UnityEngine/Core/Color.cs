// Stand-in for UnityEngine.Color (Unity engine stand-in).
using System;

namespace UnityEngine
{
    /// <summary> 颜色 </summary>
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f, 1f);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);

        /// <summary>
        /// Exact comparison here; Unity treats colours as equal within a small tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;

        public static bool operator !=(Color x, Color y) => !(x == y);

        public override bool Equals(object obj) => obj is Color c && this == c;

        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        /// <summary> 渲染输出用的名字：常用色用名字，其余用十六进制 </summary>
        public override string ToString()
        {
            Color opaque = new Color(r, g, b, 1f);
            string alpha = a < 1f ? $"@{a:0.##}" : string.Empty;
            if (opaque == red) return "red" + alpha;
            if (opaque == green) return "green" + alpha;
            if (opaque == blue) return "blue" + alpha;
            if (opaque == white) return "white" + alpha;
            if (opaque == black) return "black" + alpha;
            if (opaque == yellow) return "yellow" + alpha;
            if (opaque == magenta) return "magenta" + alpha;
            if (opaque == grey) return "grey" + alpha;
            return "#" + ToHex(r) + ToHex(g) + ToHex(b) + alpha;
        }

        private static string ToHex(float f) => ((int)Math.Round(Mathf.Clamp01(f) * 255f)).ToString("X2");
    }
}
