// Stand-in for UnityEngine.BoxCollider2D (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 矩形碰撞体 </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Offset;
        [SerializeField]
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Vector3 Center => transform.TransformPoint(m_Offset);

        /// <summary>
        /// The box ignores rotation here; Unity's collider turns with its transform.
        /// </summary>
        internal override bool OverlapPoint(Vector2 point)
        {
            Vector3 center = Center;
            Vector3 scale = transform.lossyScale;
            return Mathf.Abs(point.x - center.x) <= Mathf.Abs(m_Size.x * scale.x) * 0.5f
                && Mathf.Abs(point.y - center.y) <= Mathf.Abs(m_Size.y * scale.y) * 0.5f;
        }
    }
}
