// Stand-in for UnityEngine.RectTransform (Unity engine stand-in): anchoredPosition is the local position.
namespace UnityEngine
{
    /// <summary> UI 的 Transform </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_OffsetMax;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMax
        {
            get { return m_OffsetMax; }
            set { m_OffsetMax = value; }
        }
    }
}
