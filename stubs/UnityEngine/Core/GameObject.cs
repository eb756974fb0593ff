// Stand-in for UnityEngine.GameObject (Unity engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 场景中的对象：一个 Transform 和若干组件 </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal SceneData _scene;
        private bool _activeSelf = true;

        /// <summary>
        /// Any string is stored as the tag here, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, Scenes.SceneForNewObjects, false)
        {
        }

        internal GameObject(string name, SceneData scene, bool isRect)
        {
            this.name = name;
            _scene = scene;
            _transform = isRect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (scene != null)
            {
                scene.Roots.Add(_transform);
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Lifecycle.Sync(this);
        }

        internal void SetActiveWithoutSync(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = AddComponentWithoutSync(componentType);
            Lifecycle.Sync(this);
            return component;
        }

        internal Component AddComponentWithoutSync(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    _transform.ReplaceWith(new RectTransform());
                }
                return _transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            Serialization.FillDefaults(component);
            _components.Add(component);
            Lifecycle.Register(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) result.Add(t);
            }
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go._transform._children.ToArray())
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }
    }
}
