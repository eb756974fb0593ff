// Stand-in for UnityEngine.UI.Selectable (Unity engine stand-in).
namespace UnityEngine.UI
{
    /// <summary> 可交互的 UI 控件 </summary>
    public class Selectable : MonoBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
        }

        [SerializeField]
        private Transition m_Transition = Transition.ColorTint;
        [SerializeField]
        private SpriteState m_SpriteState;
        [SerializeField]
        private bool m_Interactable = true;

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        protected bool IsInteractable()
        {
            // Unity also blocks interaction when an enclosing CanvasGroup forbids it, while this
            // stub checks only the flag and isActiveAndEnabled.
            return m_Interactable && isActiveAndEnabled;
        }
    }
}
