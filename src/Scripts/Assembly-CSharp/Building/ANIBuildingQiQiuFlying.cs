/*
 * An animation type whose Play, Pause and Stop overrides only forward to AnimationBase.
 */
using UnityEngine;

public class ANIBuildingQiQiuFlying : AnimationBase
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
