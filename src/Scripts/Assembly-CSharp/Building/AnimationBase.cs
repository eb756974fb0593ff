/*
 * A MonoBehaviour timer that fires a serialized start event when Play is called, and an end event
 * once the set duration of game time has passed. Update advances the clock only while playing and
 * not paused. Play restarts from zero and clears the pause; Stop halts without the end event.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 动画基类：按设定时长（游戏时间）播放，开始与结束时调用视图中连好的事件
/// </summary>
public class AnimationBase : MonoBehaviour
{
    //播放时长（秒）
    [SerializeField]
    private float _duration = 1f;
    //开始事件
    [SerializeField]
    private UnityEvent _onStart = new UnityEvent();
    //结束事件
    [SerializeField]
    private UnityEvent _onEnd = new UnityEvent();

    private bool _isPlaying;
    private bool _isPaused;
    private bool _isLoop;
    private float _time;

    public virtual void Play(bool isLoop = false)
    {
        _isLoop = isLoop;
        _isPlaying = true;
        _isPaused = false;
        _time = 0f;
        OnStart();
    }

    public virtual void Pause()
    {
        _isPaused = true;
    }

    //停止，不触发结束事件
    public virtual void Stop()
    {
        _isPlaying = false;
        _isPaused = false;
        _time = 0f;
    }

    public virtual void OnStart()
    {
        _onStart.Invoke();
    }

    public virtual void OnEnd()
    {
        _onEnd.Invoke();
    }

    private void Update()
    {
        if (!_isPlaying || _isPaused)
        {
            return;
        }

        // Time.deltaTime follows Time.timeScale, so a time scale of 0 freezes playback as well.
        _time += Time.deltaTime;
        if (_time >= _duration)
        {
            if (_isLoop)
            {
                // Subtracting keeps the overshoot: with a duration of 1, a time of 1.2 becomes
                // 0.2. A looping run never fires the end event and does not repeat the start
                // event.
                _time -= _duration;
            }
            else
            {
                _isPlaying = false;
                OnEnd();
            }
        }
    }
}
