// Stand-in for UnityEngine.AnimationCurve (Unity engine stand-in): linear between keys, clamped outside.
using System;

namespace UnityEngine
{
    /// <summary> 动画曲线 </summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = keys;
        }

        public Keyframe[] keys { get => m_Keys; set => m_Keys = value ?? new Keyframe[0]; }

        /// <summary>
        /// Keys are joined by straight lines here and tangents are ignored, whereas Unity follows a
        /// Hermite curve between keys.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe a = m_Keys[i - 1];
                Keyframe b = m_Keys[i];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
