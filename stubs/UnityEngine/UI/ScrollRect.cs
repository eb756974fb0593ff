// Stand-in for UnityEngine.UI.ScrollRect (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> 滚动区域 </summary>
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField]
        private float m_VerticalNormalizedPosition = 1f;

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
