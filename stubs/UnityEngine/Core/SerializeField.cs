// Stand-in for UnityEngine.SerializeField (Unity engine stand-in).
using System;

namespace UnityEngine
{
    /// <summary> 私有字段参与序列化 </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
