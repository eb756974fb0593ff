// Stand-in for DG.Tweening.TweenExtensions (DOTween stand-in).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            DOTween.Finish(t, complete);
        }
    }
}
