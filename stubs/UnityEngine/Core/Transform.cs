// Stand-in for UnityEngine.Transform (Unity engine stand-in): position and scale, rotation is stored only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 位置与层级 </summary>
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 lossyScale => _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            // Rotation is ignored here, while Unity applies localRotation before adding the
            // offset.
            Vector3 local = m_LocalPosition + Vector3.Scale(m_LocalScale, position);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = _parent == null ? position : _parent.InverseTransformPoint(position);
            local = local - m_LocalPosition;
            return new Vector3(Divide(local.x, m_LocalScale.x), Divide(local.y, m_LocalScale.y), Divide(local.z, m_LocalScale.z));
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            Siblings().Remove(this);
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
                SetScene(gameObject, parent.gameObject._scene);
            }
            else if (gameObject._scene != null)
            {
                gameObject._scene.Roots.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            Lifecycle.Sync(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            siblings.Remove(this);
            siblings.Insert(System.Math.Max(0, System.Math.Min(index, siblings.Count)), this);
        }

        /// <summary> 按名字路径查找子物体（含未激活的） </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current._children.Find(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        /// <summary> 换成 RectTransform：保留层级与本地值 </summary>
        internal void ReplaceWith(Transform replacement)
        {
            GameObject go = gameObject;
            replacement._gameObject = go;
            replacement.m_LocalPosition = m_LocalPosition;
            replacement.m_LocalRotation = m_LocalRotation;
            replacement.m_LocalScale = m_LocalScale;
            replacement._parent = _parent;
            List<Transform> siblings = Siblings();
            siblings[siblings.IndexOf(this)] = replacement;
            foreach (Transform child in _children)
            {
                child._parent = replacement;
                replacement._children.Add(child);
            }
            go._components[go._components.IndexOf(this)] = replacement;
            go._transform = replacement;
            _destroyed = true;
        }

        internal List<Transform> Siblings()
        {
            if (_parent != null) return _parent._children;
            return gameObject._scene != null ? gameObject._scene.Roots : new List<Transform>();
        }

        private static void SetScene(GameObject go, SceneData scene)
        {
            go._scene = scene;
            foreach (Transform child in go._transform._children)
            {
                SetScene(child.gameObject, scene);
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
