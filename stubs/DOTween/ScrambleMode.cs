// Stand-in for DG.Tweening.ScrambleMode (DOTween stand-in).
namespace DG.Tweening
{
    public enum ScrambleMode
    {
        None,
    }
}
