// Stand-in for DG.Tweening.Tweener (DOTween stand-in).
using System;

namespace DG.Tweening
{
    /// <summary> 从起始值补间到终值 </summary>
    public sealed class Tweener : Tween
    {
        private readonly Action<float> _apply;

        internal Tweener(object target, float duration, Action<float> apply)
        {
            Target = target;
            Duration = duration;
            _apply = apply;
            DOTween.Add(this);
        }

        /// <summary>
        /// The delegate receives only the eased progress and must map it to values itself, unlike
        /// DOTween's Tweener, which interpolates between start and end values.
        /// </summary>
        internal override void Apply(float t)
        {
            _apply(Eased(t));
        }
    }
}
