/*
 * Animates three icons from their rest anchors to a world target. Play resets, stores the target
 * and starts the base animation. OnEnd launches three 0.8-second DOTween moves with per-icon
 * easing curves, and each completion calls Finish. On the third completion the object is hidden,
 * Stop resets the icons and the base OnEnd runs, so the base end handling waits for all three
 * tweens.
 */
using UnityEngine;
using DG.Tweening;

public class ANIShuiJingFlying : AnimationBase
{
    [SerializeField]
    private RectTransform rt_ShuiJing1;
    [SerializeField]
    private RectTransform rt_ShuiJing2;
    [SerializeField]
    private RectTransform rt_ShuiJing3;

    [SerializeField]
    private AnimationCurve ac_ShuiJing1;
    [SerializeField]
    private AnimationCurve ac_ShuiJing2;
    [SerializeField]
    private AnimationCurve ac_ShuiJing3;

    [SerializeField]
    private Vector2 v_ShuiJing1Positon = Vector2.zero;
    [SerializeField]
    private Vector2 v_ShuiJing2Positon = Vector2.zero;
    [SerializeField]
    private Vector2 v_ShuiJing3Positon = Vector2.zero;

    private Vector3 _targetPosition = Vector3.zero;

    private Tween tn_ShuiJing1;
    private Tween tn_ShuiJing2;
    private Tween tn_ShuiJing3;

    /// <summary>
    /// Reset to 0 by Play and Stop; reaching exactly 3 ends the animation.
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
        // The null checks cover a Stop before any OnEnd has created the tweens.
        if (tn_ShuiJing1 != null)
        {
            tn_ShuiJing1.Kill();
        }
        if (tn_ShuiJing2 != null)
        {
            tn_ShuiJing2.Kill();
        }
        if (tn_ShuiJing3 != null)
        {
            tn_ShuiJing3.Kill();
        }

        rt_ShuiJing1.anchoredPosition = v_ShuiJing1Positon;
        rt_ShuiJing2.anchoredPosition = v_ShuiJing2Positon;
        rt_ShuiJing3.anchoredPosition = v_ShuiJing3Positon;
        _animationCount = 0;
    }

    public override void OnStart()
    {
        base.OnStart();


    }

    public override void OnEnd()
    {
        Stop();

        tn_ShuiJing1 = rt_ShuiJing1.DOMove(_targetPosition, 0.8f).SetEase(ac_ShuiJing1).OnComplete(() => {
            Finish();
        });
        tn_ShuiJing2 = rt_ShuiJing2.DOMove(_targetPosition, 0.8f).SetEase(ac_ShuiJing2).OnComplete(() => {
            Finish();
        });
        tn_ShuiJing3 = rt_ShuiJing3.DOMove(_targetPosition, 0.8f).SetEase(ac_ShuiJing3).OnComplete(() => {
            Finish();
        });
    }

    private void Finish()
    {

        _animationCount++;
        if (_animationCount == 3)
        {
            gameObject.SetActive(false);
            // Stop after hiding returns the icons to rest, so the next Play starts from the
            // anchors.
            Stop();
            base.OnEnd();
        }
    }
}
