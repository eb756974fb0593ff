// Stand-in for UnityEngine.YieldInstruction (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 协程等待指令基类 </summary>
    public class YieldInstruction
    {
    }
}
