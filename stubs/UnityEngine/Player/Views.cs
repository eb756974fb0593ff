// Part of the Unity engine stand-in: views (prefabs) as JSON files under Resources (format: DESIGN 5).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// 视图加载：{"name","active","components":[{"type":..., 字段...}],"children":[...]}；"base"+"override" 为变体。
    /// </summary>
    internal static class Views
    {
        private static readonly Dictionary<string, GameObject> _loaded = new Dictionary<string, GameObject>();
        private static Dictionary<string, Type> _types;

        public static GameObject Load(string path)
        {
            if (_loaded.TryGetValue(path, out GameObject cached)) return cached;
            GameObject root = Load(path, ReadFile);
            if (root != null) _loaded[path] = root;
            return root;
        }

        /// <summary> 视图文本由 read 按视图路径给出（资源包） </summary>
        public static GameObject Load(string path, Func<string, string> read)
        {
            JsonObject node = ReadNode(path, read);
            if (node == null) return null;
            List<(Component, JsonObject)> pending = new List<(Component, JsonObject)>();
            GameObject root = Build(node, null, pending);
            Resolver resolver = new Resolver(root);
            foreach ((Component component, JsonObject fields) in pending)
            {
                Serialization.Populate(component, fields, resolver, true);
            }
            foreach ((Component component, JsonObject _) in pending)
            {
                (component as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }
            return root;
        }

        public static void Unload(Object asset)
        {
            foreach (KeyValuePair<string, GameObject> pair in new List<KeyValuePair<string, GameObject>>(_loaded))
            {
                if (pair.Value == asset as GameObject) _loaded.Remove(pair.Key);
            }
        }

        private static string ReadFile(string path)
        {
            string file = Path.Combine(Resources.Root, path + ".json");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        private static JsonObject ReadNode(string path, Func<string, string> read)
        {
            string text = read(path);
            if (text == null) return null;
            JsonObject node = JsonNode.Parse(text).AsObject();
            if (node["base"] == null) return node;
            JsonObject baseNode = ReadNode(node["base"].GetValue<string>(), read);
            Merge(baseNode, node["override"]?.AsObject() ?? new JsonObject());
            return baseNode;
        }

        /// <summary> 变体合并：组件按 type、子物体按 name 匹配，其余键覆盖 </summary>
        private static void Merge(JsonObject target, JsonObject over)
        {
            foreach (KeyValuePair<string, JsonNode> pair in over)
            {
                if (pair.Key == "components" || pair.Key == "children")
                {
                    string key = pair.Key == "components" ? "type" : "name";
                    JsonArray list = target[pair.Key] as JsonArray;
                    if (list == null)
                    {
                        list = new JsonArray();
                        target[pair.Key] = list;
                    }
                    foreach (JsonNode item in pair.Value.AsArray())
                    {
                        JsonObject match = null;
                        foreach (JsonNode existing in list)
                        {
                            if (existing[key]?.GetValue<string>() == item[key]?.GetValue<string>()) match = existing.AsObject();
                        }
                        if (match == null) list.Add(item.DeepClone());
                        else if (pair.Key == "children") Merge(match, item.AsObject());
                        else foreach (KeyValuePair<string, JsonNode> field in item.AsObject()) match[field.Key] = field.Value?.DeepClone();
                    }
                }
                else
                {
                    target[pair.Key] = pair.Value?.DeepClone();
                }
            }
        }

        private static GameObject Build(JsonObject node, Transform parent, List<(Component, JsonObject)> pending)
        {
            JsonArray components = node["components"] as JsonArray ?? new JsonArray();
            bool isRect = false;
            foreach (JsonNode c in components)
            {
                isRect |= c["type"].GetValue<string>() == "RectTransform";
            }
            GameObject go = new GameObject(node["name"]?.GetValue<string>() ?? "GameObject", null, isRect);
            go.SetActiveWithoutSync(node["active"]?.GetValue<bool>() ?? true);
            if (parent != null)
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            foreach (JsonNode c in components)
            {
                Type type = FindType(c["type"].GetValue<string>());
                Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponentWithoutSync(type);
                pending.Add((component, c.AsObject()));
            }
            foreach (JsonNode child in node["children"] as JsonArray ?? new JsonArray())
            {
                Build(child.AsObject(), go.transform, pending);
            }
            return go;
        }

        private static Type FindType(string name)
        {
            if (_types == null)
            {
                _types = new Dictionary<string, Type>();
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                {
                    foreach (AssemblyName reference in entry.GetReferencedAssemblies())
                    {
                        Assembly.Load(reference);
                    }
                }
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in assembly.GetTypes())
                    {
                        if (typeof(Component).IsAssignableFrom(t)) _types[t.Name] = t;
                    }
                }
            }
            if (_types.TryGetValue(name, out Type type)) return type;
            throw new InvalidDataException($"view: unknown component type '{name}'");
        }

        /// <summary> 视图内的引用：对象路径（"" 为根）；Sprite/Object 字段是图片名 </summary>
        private sealed class Resolver : Serialization.IObjectResolver
        {
            private readonly GameObject _root;

            public Resolver(GameObject root)
            {
                _root = root;
            }

            public Object Resolve(string value, Type type)
            {
                if (type == typeof(Sprite) || type == typeof(Object)) return string.IsNullOrEmpty(value) ? null : Sprite.Named(value);
                Transform found = value == string.Empty ? _root.transform : _root.transform.Find(value);
                if (found == null)
                {
                    Debug.LogError($"view {_root.name}: no object '{value}'");
                    return null;
                }
                if (type == typeof(GameObject)) return found.gameObject;
                Component component = found.gameObject.GetComponent(type);
                if (component == null) Debug.LogError($"view {_root.name}: '{value}' has no {type.Name}");
                return component;
            }
        }
    }
}
