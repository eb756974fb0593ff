/*
 * A cloud animation that adds nothing to AnimationBase; each override just forwards to the base.
 */
using UnityEngine;
//建筑云朵动画类
public class ANIBuildingCloud : AnimationBase
{
    public override void Play(bool isLoop = false)
    {
        base.Play(isLoop);
    }

    public override void Pause()
    {
        base.Pause();
    }

    public override void Stop()
    {
        base.Stop();
    }
}
