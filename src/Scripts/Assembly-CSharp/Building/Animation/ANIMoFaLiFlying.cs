/*
 * Flies three UI icons to a given world position. Play records the target and starts the base
 * animation. When OnEnd runs, it tweens each icon there over 0.8 seconds on its own curve. Finish
 * counts completions and, after the third, hides the object, puts the icons back at their rest
 * anchors and calls the base OnEnd. Stop is the shared reset used before playing, before tweening
 * and after finishing.
 */
using UnityEngine;
using DG.Tweening;

public class ANIMoFaLiFlying : AnimationBase
{
    [SerializeField]
    private RectTransform rt_MoFaLi1;
    [SerializeField]
    private RectTransform rt_MoFaLi2;
    [SerializeField]
    private RectTransform rt_MoFaLi3;

    [SerializeField]
    private AnimationCurve ac_MoFaLi1;
    [SerializeField]
    private AnimationCurve ac_MoFaLi2;
    [SerializeField]
    private AnimationCurve ac_MoFaLi3;

    [SerializeField]
    private Vector2 v_MoFaLi1Positon = Vector2.zero;
    [SerializeField]
    private Vector2 v_MoFaLi2Positon = Vector2.zero;
    [SerializeField]
    private Vector2 v_MoFaLi3Positon = Vector2.zero;

    private Vector3 _targetPosition = Vector3.zero;

    private Tween tn_MoFaLi1;
    private Tween tn_MoFaLi2;
    private Tween tn_MoFaLi3;

    /// <summary>
    /// Counts finished tweens from 0 to 3. For example, completions 1 and 2 do nothing, and the
    /// third ends the animation.
    /// </summary>
    private int _animationCount = 0;

    public void Play(Vector3 targetPosition)
    {
        Stop();
        _targetPosition = targetPosition;
        _animationCount = 0;
        gameObject.SetActive(true);

        base.Play(false);
    }

    public override void Pause()
    {
        base.Pause();
    }

    public override void Stop()
    {
        base.Stop();
        if (tn_MoFaLi1 != null)
        {
            tn_MoFaLi1.Kill();
        }
        if (tn_MoFaLi2 != null)
        {
            tn_MoFaLi2.Kill();
        }
        if (tn_MoFaLi3 != null)
        {
            tn_MoFaLi3.Kill();
        }

        // Rest positions are restored as anchored positions, while the tweens move world
        // positions.
        rt_MoFaLi1.anchoredPosition = v_MoFaLi1Positon;
        rt_MoFaLi2.anchoredPosition = v_MoFaLi2Positon;
        rt_MoFaLi3.anchoredPosition = v_MoFaLi3Positon;
        _animationCount = 0;
    }

    public override void OnStart()
    {
        base.OnStart();


    }

    public override void OnEnd()
    {
        // Resetting first kills any earlier tweens and zeroes the counter, so a repeated OnEnd
        // cannot reach 3 early.
        Stop();

        tn_MoFaLi1 = rt_MoFaLi1.DOMove(_targetPosition, 0.8f).SetEase(ac_MoFaLi1).OnComplete(() => {
            Finish();
        });
        tn_MoFaLi2 = rt_MoFaLi2.DOMove(_targetPosition, 0.8f).SetEase(ac_MoFaLi2).OnComplete(() => {
            Finish();
        });
        tn_MoFaLi3 = rt_MoFaLi3.DOMove(_targetPosition, 0.8f).SetEase(ac_MoFaLi3).OnComplete(() => {
            Finish();
        });
    }

    private void Finish()
    {
        _animationCount++;
        if (_animationCount == 3)
        {
            gameObject.SetActive(false);
            Stop();
            base.OnEnd();
        }
    }
}
