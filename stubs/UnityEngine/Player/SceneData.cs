// Part of the Unity engine stand-in: one loaded scene and its root objects.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 已加载的场景 </summary>
    internal sealed class SceneData
    {
        public readonly string Name;
        public readonly List<Transform> Roots = new List<Transform>();

        public SceneData(string name)
        {
            Name = name;
        }
    }
}
