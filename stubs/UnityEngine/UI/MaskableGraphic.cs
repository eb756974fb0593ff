// Stand-in for UnityEngine.UI.MaskableGraphic (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> 可遮罩的 UI 图形 </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
