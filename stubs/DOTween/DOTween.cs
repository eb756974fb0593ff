// Stand-in for DG.Tweening.DOTween (DOTween stand-in): tweens advance every frame on a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary> 补间管理 </summary>
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenUpdater _updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            // Progress maps linearly to the value here, while DOTween's default ease is OutQuad,
            // so intermediate values differ from the library's.
            return new Tweener(setter.Target, duration, t => setter(start + (endValue - start) * t));
        }

        internal static void Add(Tween tween)
        {
            if (_updater == null)
            {
                GameObject go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideInHierarchy };
                UnityEngine.Object.DontDestroyOnLoad(go);
                _updater = go.AddComponent<DOTweenUpdater>();
            }
            _tweens.Add(tween);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in _tweens.ToArray())
            {
                if (ReferenceEquals(tween.Target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Finish(Tween tween, bool complete)
        {
            if (tween.Killed) return;
            tween.Killed = true;
            _tweens.Remove(tween);
            if (!complete) return;
            tween.Apply(1f);
            try
            {
                tween.Complete?.Invoke();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary> 推进所有补间；目标被销毁的补间直接结束 </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.Killed) continue;
                if (tween.Target is UnityEngine.Object o && o == null)
                {
                    Finish(tween, false);
                    continue;
                }
                tween.Elapsed += deltaTime;
                if (tween.Elapsed >= tween.Duration)
                {
                    Finish(tween, true);
                }
                else
                {
                    tween.Apply(tween.Elapsed / tween.Duration);
                }
            }
        }
    }
}
