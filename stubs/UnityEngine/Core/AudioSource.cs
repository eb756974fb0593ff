// Stand-in for UnityEngine.AudioSource (Unity engine stand-in): playing prints "audio: <clip>".
namespace UnityEngine
{
    /// <summary> 音源 </summary>
    public sealed class AudioSource : Behaviour
    {
        private float _startTime;
        private bool _playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        /// <summary>
        /// volume is only stored here; Unity scales the output level with it.
        /// </summary>
        public float volume { get; set; } = 1f;

        public bool isPlaying => _playing && clip != null && (loop || Time.time - _startTime < clip.length);

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _startTime = Time.time;
            Player.Write("audio: " + clip.name + (loop ? " (loop)" : string.Empty));
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
