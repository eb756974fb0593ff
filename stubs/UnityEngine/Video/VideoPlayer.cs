// Stand-in for UnityEngine.Video.VideoPlayer (Unity engine stand-in): an existing file "plays" for 2 s of game time
// and prints "video: <url>"; a missing file raises errorReceived.
using System.IO;

namespace UnityEngine.Video
{
    /// <summary> 视频播放器 </summary>
    public sealed class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        private const float PlayTime = 2f;

        private float _remain;

        public event EventHandler loopPointReached;

        public event ErrorEventHandler errorReceived;

        public string url { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!File.Exists(url))
            {
                isPlaying = false;
                errorReceived?.Invoke(this, "Cannot read file " + url);
                return;
            }
            Player.Write("video: " + Path.GetFileName(url));
            isPlaying = true;
            _remain = PlayTime;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private void Update()
        {
            if (!isPlaying) return;
            _remain -= Time.deltaTime;
            if (_remain <= 0f)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
