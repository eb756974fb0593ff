// Stand-in for UnityEngine.UI.ToggleGroup (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> 开关组：一个开关打开时关掉组内其余开关（不允许全部关掉） </summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal void NotifyToggleOn(Toggle toggle)
        {
            // Unlike Unity, toggles outside this object's children stay on.
            foreach (Toggle other in GetComponentsInChildren<Toggle>(true))
            {
                if (other != toggle && other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }
}
