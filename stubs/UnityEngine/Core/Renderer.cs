// Stand-in for UnityEngine.Renderer (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 渲染器 </summary>
    public class Renderer : Behaviour
    {
        [SerializeField]
        private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
