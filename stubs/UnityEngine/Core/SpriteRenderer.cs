// Stand-in for UnityEngine.SpriteRenderer (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 图片渲染器 </summary>
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
