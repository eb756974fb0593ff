// Stand-in for DG.Tweening.DOTweenModuleUI (DOTween stand-in): DOFade and DOText (types the text out).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, t =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * t;
                target.color = c;
            });
        }

        /// <summary>
        /// The rich-text and scramble arguments are ignored here, unlike DOTween, which honours
        /// them.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            Tweener tweener = new Tweener(target, duration, t => target.text = endValue.Substring(0, (int)System.Math.Round(endValue.Length * Mathf.Clamp01(t))));
            tweener.Ease = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            return tweener;
        }
    }
}
