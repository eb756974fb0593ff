// Stand-in for UnityEngine.Sprite (Unity engine stand-in): a blank placeholder that has only its name.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 图片（占位：只有名字） </summary>
    public sealed class Sprite : Object
    {
        private static readonly Dictionary<string, Sprite> _named = new Dictionary<string, Sprite>();

        internal static Sprite Named(string name)
        {
            if (!_named.TryGetValue(name, out Sprite sprite))
            {
                sprite = new Sprite { name = name };
                _named[name] = sprite;
            }
            return sprite;
        }
    }
}
