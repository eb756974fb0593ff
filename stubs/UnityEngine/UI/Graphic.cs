// Stand-in for UnityEngine.UI.Graphic (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> UI 图形 </summary>
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
