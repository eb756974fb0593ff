// Stand-in for UnityEngine.Quaternion (Unity engine stand-in): rotations are stored, not applied.
using System;

namespace UnityEngine
{
    /// <summary> 旋转 </summary>
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
    }
}
