// Stand-in for DOTween's callback and getter/setter delegates (DOTween stand-in).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
