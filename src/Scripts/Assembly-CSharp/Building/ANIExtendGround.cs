/*
 * Play hides ob_Build and shows this object before the base animation runs. OnEnd hides both after
 * the base end handling.
 */
using UnityEngine;

/// <summary>
/// 扩建地面动画
/// </summary>
public class ANIExtendGround : AnimationBase
{
    [SerializeField]
    private GameObject ob_Build;

    public override void Play(bool isLoop = false)
    {
        ob_Build.SetActive(false);
        gameObject.SetActive(true);

        base.Play(isLoop);
    }

    public override void OnEnd()
    {
        base.OnEnd();

        ob_Build.SetActive(false);
        gameObject.SetActive(false);
    }
}
