// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween stand-in).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Neither method checks its tween, so a null one throws; DOTween instead returns a null or
        /// killed tween unchanged.
        /// </summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.Ease = animCurve;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Complete = action;
            return t;
        }
    }
}
