// Stand-in for UnityEngine.AudioClip (Unity engine stand-in): the length is read from the WAV header.
using System;

namespace UnityEngine
{
    /// <summary> 音频片段 </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip FromWav(string name, byte[] wav)
        {
            float length = 0f;
            if (wav.Length >= 44)
            {
                int byteRate = BitConverter.ToInt32(wav, 28);
                length = byteRate > 0 ? (wav.Length - 44) / (float)byteRate : 0f;
            }
            return new AudioClip { name = name, length = length };
        }
    }
}
