// Stand-in for UnityEngine.UI.Selectable: the base of Button, Toggle and Slider; it decides
// whether the control reacts to the user (active in the hierarchy, enabled and interactable).
namespace UnityEngine.UI
{
    public partial class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Active in the hierarchy and enabled (Unity's UIBehaviour.IsActive).
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        /// <summary>
        /// Whether a user's pointer event would reach this control now.
        /// </summary>
        protected bool CanTakeInput()
        {
            return IsActive() && IsInteractable();
        }
    }
}
