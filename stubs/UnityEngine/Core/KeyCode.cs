// Stand-in for UnityEngine.KeyCode (Unity engine stand-in): the keys the game reads.
namespace UnityEngine
{
    /// <summary> 按键 </summary>
    public enum KeyCode
    {
        Space,
        UpArrow,
        DownArrow,
        LeftControl,
        LeftShift,
        RightShift,
        M,
        N,
        S,
    }
}
