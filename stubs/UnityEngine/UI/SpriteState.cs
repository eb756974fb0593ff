// Stand-in for UnityEngine.UI.SpriteState (Unity engine stand-in).
using System;

namespace UnityEngine.UI
{
    /// <summary> 按钮各状态的图片 </summary>
    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }
}
