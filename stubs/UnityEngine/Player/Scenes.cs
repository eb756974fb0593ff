// Part of the Unity engine stand-in: the registered scene builders, the loaded scenes and object lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 场景管理：场景由启动程序注册的构建方法生成 </summary>
    internal static class Scenes
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly SceneData _dontDestroyOnLoad = new SceneData("DontDestroyOnLoad");
        private static SceneData _active = new SceneData("Untitled");
        private static SceneData _building;
        private static string _pending;

        /// <summary> 新建对象所在的场景（构建中的场景优先） </summary>
        public static SceneData SceneForNewObjects => _building ?? _active;

        public static bool IsBuilding(SceneData scene) => scene != null && scene == _building;

        public static void Register(string name, Action build)
        {
            _builders[name] = build;
        }

        public static void RequestLoad(string name)
        {
            if (!_builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            _pending = name;
        }

        /// <summary> 在帧开始时加载请求的场景 </summary>
        public static void LoadPending()
        {
            if (_pending == null) return;
            string name = _pending;
            _pending = null;
            Load(name);
        }

        public static void Load(string name)
        {
            foreach (Transform root in _active.Roots.ToArray())
            {
                Lifecycle.DestroyNow(root.gameObject);
            }
            SceneData scene = new SceneData(name);
            _active = scene;
            Player.Write("scene: " + name);
            _building = scene;
            try
            {
                _builders[name]();
            }
            finally
            {
                _building = null;
            }
            foreach (Transform root in scene.Roots.ToArray())
            {
                Lifecycle.Sync(root.gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object or an object in no scene is skipped without a message, whereas Unity
            // logs a warning that DontDestroyOnLoad only works for root GameObjects.
            if (go == null || go._scene == null || go.transform.parent != null) return;
            go._scene.Roots.Remove(go.transform);
            SetScene(go, _dontDestroyOnLoad);
            _dontDestroyOnLoad.Roots.Add(go.transform);
            Lifecycle.Sync(go);
        }

        /// <summary> 所有已加载场景的根对象 </summary>
        public static IEnumerable<Transform> AllRoots()
        {
            foreach (Transform t in _active.Roots.ToArray()) yield return t;
            foreach (Transform t in _dontDestroyOnLoad.Roots.ToArray()) yield return t;
        }

        /// <summary> 按路径查找对象：根名字/子名字/... </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (Transform root in AllRoots())
            {
                if (root.name != parts[0] || root.gameObject._destroyed) continue;
                Transform found = parts.Length == 1 ? root : root.Find(parts[1]);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Transform root in AllRoots())
            {
                foreach (Component c in root.gameObject.GetComponentsInChildren<Component>())
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        private static void SetScene(GameObject go, SceneData scene)
        {
            go._scene = scene;
            foreach (Transform child in go.transform._children)
            {
                SetScene(child.gameObject, scene);
            }
        }
    }
}
