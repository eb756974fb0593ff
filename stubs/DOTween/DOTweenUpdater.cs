// Part of the DOTween stand-in: the hidden object whose Update advances the tweens.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary> 补间更新器 </summary>
    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
