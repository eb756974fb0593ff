// Stand-in for UnityEngine.Keyframe (Unity engine stand-in).
using System;

namespace UnityEngine
{
    /// <summary> 曲线关键帧 </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }
}
