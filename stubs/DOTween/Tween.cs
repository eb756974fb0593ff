// Stand-in for DG.Tweening.Tween (DOTween stand-in): a value that runs from 0 to 1 over a duration of game time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary> 补间：每帧由隐藏的更新对象推进 </summary>
    public abstract class Tween
    {
        internal object Target;
        internal float Duration;
        internal float Elapsed;
        internal AnimationCurve Ease;
        internal TweenCallback Complete;
        internal bool Killed;

        /// <summary> 把进度 0..1 应用到目标 </summary>
        internal abstract void Apply(float t);

        internal float Eased(float t)
        {
            return Ease != null ? Ease.Evaluate(t) : 1f - (1f - t) * (1f - t);
        }
    }
}
