// Stand-in for UnityEngine.UI.Text (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> UI 文本 </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public Text()
        {
            color = Color.black;
        }

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
