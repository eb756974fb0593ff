/*
 * Plays a video from a URL through a serialized VideoPlayer and raises OnVideoPlayCompleteEvent
 * when playback reaches the end. On an error it logs the message and shows a single-button
 * video-error box whose button asks GameManager to quit through its SDK request.
 */
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// UI视频播放：播放结束时调用视图中连好的事件
/// </summary>
public class UIVideoPlayer : MonoBehaviour
{
    [SerializeField]
    private VideoPlayer ob_VideoPlayer;

    //播放完成事件
    public VideoPlayerEvent OnVideoPlayCompleteEvent;

    public void Play(string url)
    {
        // Removing each handler before adding it keeps exactly one subscription however often Play
        // is called, so each end of playback raises the complete event once.
        ob_VideoPlayer.loopPointReached -= OnLoopPointReached;
        ob_VideoPlayer.loopPointReached += OnLoopPointReached;
        ob_VideoPlayer.errorReceived -= OnErrorReceived;
        ob_VideoPlayer.errorReceived += OnErrorReceived;
        ob_VideoPlayer.url = url;
        ob_VideoPlayer.Play();
    }

    public void Stop()
    {
        ob_VideoPlayer.Stop();
    }

    private void OnLoopPointReached(VideoPlayer source)
    {
        OnVideoPlayCompleteEvent.Invoke();
    }

    private void OnErrorReceived(VideoPlayer source, string message)
    {
        UnityEngine.Debug.LogError("视频播放错误：" + message);

        // -- 视频错误弹框，按钮退出 --
        if (UISystemMain.Instance != null && UISystemMain.Instance.UIMessageBox != null)
        {
            UISystemMain.Instance.UIMessageBox.Show(true, EMessageBoxType.eVideoPlayingError.GetTitle(), EMessageBoxType.eVideoPlayingError.GetContent(), EMessageBoxType.eVideoPlayingError.GetButtonName(), () =>
            {
                GameManager.Instance.StartInnerCoroutine(GameManager.Instance.SDKRequest_QuitUnity());
            });
        }
    }
}
