// Part of the Unity engine stand-in: Instantiate with Unity's copy semantics (serialized fields only; references
// to objects inside the copied tree point at their copies).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 实例化：复制对象树 </summary>
    internal static class Cloner
    {
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component)
                {
                    Serialization.CopyFields(component, pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.position = source.transform.position;
            clone.transform.localScale = source.transform.lossyScale;
            // Only OnAfterDeserialize runs on the copies here; Unity also calls OnBeforeSerialize
            // on the original first.
            foreach (Object copy in map.Values)
            {
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }
            Lifecycle.Sync(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, parent == null ? Scenes.SceneForNewObjects : null, source.transform is RectTransform);
            if (parent != null)
            {
                go.transform._parent = parent;
                go._scene = parent.gameObject._scene;
                parent._children.Add(go.transform);
            }
            go.SetActiveWithoutSync(source.activeSelf);
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source._components)
            {
                if (component is Transform || component._destroyed) continue;
                Component copy = go.AddComponentWithoutSync(component.GetType());
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)copy).SetEnabledWithoutSync(behaviour.enabled);
                }
                map[component] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }
    }
}
