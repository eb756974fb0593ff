/*
 * Same flow as the other flying animations, plus a number label. Play stores the world target and
 * runs the base animation. OnEnd tweens three icons to it over 0.8 seconds, each on its own curve.
 * Finish ends the animation only after all three complete. Stop kills the tweens and returns the
 * icons to their rest anchors.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ANIRenKouFlying : AnimationBase
{
    [SerializeField]
    private Text txt_Number;

    [SerializeField]
    private RectTransform rt_RenKou1;
    [SerializeField]
    private RectTransform rt_RenKou2;
    [SerializeField]
    private RectTransform rt_RenKou3;

    [SerializeField]
    private AnimationCurve ac_RenKoui1;
    [SerializeField]
    private AnimationCurve ac_RenKou2;
    [SerializeField]
    private AnimationCurve ac_RenKou3;

    [SerializeField]
    private Vector2 v_RenKou1Positon = Vector2.zero;
    [SerializeField]
    private Vector2 v_RenKou2Positon = Vector2.zero;
    [SerializeField]
    private Vector2 v_RenKou3Positon = Vector2.zero;

    private Vector3 _targetPosition = Vector3.zero;

    private Tween tn_RenKou1;
    private Tween tn_RenKou2;
    private Tween tn_RenKou3;

    /// <summary>
    /// Completion count, reset by Play and Stop. Only reaching 3 hides the object and calls the
    /// base OnEnd.
    /// </summary>
    private int _animationCount = 0;

    public void Play(Vector3 targetPosition)
    {
        Stop();
        _targetPosition = targetPosition;
        _animationCount = 0;
        // Activation comes after Stop, so the new run starts from the rest anchors with a zero
        // count.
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
        if (tn_RenKou1 != null)
        {
            tn_RenKou1.Kill();
        }
        if (tn_RenKou2 != null)
        {
            tn_RenKou2.Kill();
        }
        if (tn_RenKou3 != null)
        {
            tn_RenKou3.Kill();
        }

        // Rest positions come from the inspector and default to zero.
        rt_RenKou1.anchoredPosition = v_RenKou1Positon;
        rt_RenKou2.anchoredPosition = v_RenKou2Positon;
        rt_RenKou3.anchoredPosition = v_RenKou3Positon;
        _animationCount = 0;
    }

    public override void OnStart()
    {
        base.OnStart();


    }

    public override void OnEnd()
    {
        // Reset first, so leftover tweens are killed and the count restarts at 0 before three new
        // tweens begin.
        Stop();

        tn_RenKou1 = rt_RenKou1.DOMove(_targetPosition, 0.8f).SetEase(ac_RenKoui1).OnComplete(() => {
            Finish();
        });
        tn_RenKou2 = rt_RenKou2.DOMove(_targetPosition, 0.8f).SetEase(ac_RenKou2).OnComplete(() => {
            Finish();
        });
        tn_RenKou3 = rt_RenKou3.DOMove(_targetPosition, 0.8f).SetEase(ac_RenKou3).OnComplete(() => {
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

    /// <summary>
    /// Shows num as plain text with a default of 0; for example, 12 shows "12".
    /// </summary>
    public void SetTxtNumber(int num = 0)
    {
        txt_Number.text = num.ToString();
    }
}
