// Stand-in for UnityEngine.UI.Image (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> UI 图片 </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            // The stub setter only stores the sprite; Unity's Image also marks itself dirty when
            // the sprite changes, so layout, vertices and material are rebuilt.
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
