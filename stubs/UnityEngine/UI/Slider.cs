// Stand-in for UnityEngine.UI.Slider (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> 滑动条 </summary>
    public class Slider : Selectable
    {
        [SerializeField]
        private float m_Value;

        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
