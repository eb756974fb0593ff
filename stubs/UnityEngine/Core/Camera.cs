// Stand-in for UnityEngine.Camera (Unity engine stand-in): orthographic cameras looking along +Z.
namespace UnityEngine
{
    /// <summary> 正交相机 </summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>
        /// Always the full-screen ratio here; Unity also allows for the viewport rect and a set
        /// value.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary> 标记为 MainCamera 的第一个可用相机 </summary>
        public static Camera main
        {
            get
            {
                foreach (Transform root in Scenes.AllRoots())
                {
                    foreach (Camera camera in root.gameObject.GetComponentsInChildren<Camera>())
                    {
                        if (camera.enabled && camera.tag == "MainCamera") return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        /// <summary>
        /// Rotation is ignored here and projection is always orthographic, unlike Unity.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = m_OrthographicSize;
            float halfWidth = m_OrthographicSize * aspect;
            return new Vector3((position.x - c.x) / halfWidth * 0.5f + 0.5f, (position.y - c.y) / halfHeight * 0.5f + 0.5f, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = m_OrthographicSize;
            float halfWidth = m_OrthographicSize * aspect;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2f * halfWidth, c.y + (position.y / Screen.height - 0.5f) * 2f * halfHeight, c.z + position.z);
        }
    }
}
