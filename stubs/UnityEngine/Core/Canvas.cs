// Stand-in for UnityEngine.Canvas (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> UI 画布 </summary>
    public sealed class Canvas : Behaviour
    {
    }
}
