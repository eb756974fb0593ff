/*
 * An upgrade animation whose three overrides call the AnimationBase versions unchanged.
 */
using UnityEngine;


public class ANIBuildingUpgrade : AnimationBase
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
