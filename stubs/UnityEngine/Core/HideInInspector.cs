// Stand-in for UnityEngine.HideInInspector (Unity engine stand-in).
using System;

namespace UnityEngine
{
    /// <summary> 检视面板中隐藏（序列化不受影响） </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
