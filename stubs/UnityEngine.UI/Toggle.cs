// Stand-in for UnityEngine.UI.Toggle: an on/off control; a change of isOn raises onValueChanged
// with the new value. A click (OnPointerClick, called by the host) flips it while it is active,
// enabled and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public partial class ToggleEvent : UnityEvent<bool>
        {
        }

        /// <summary>
        /// Raised with the new value whenever isOn changes.
        /// </summary>
        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        private void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            onValueChanged.Invoke(m_IsOn);
        }

        /// <summary>
        /// A click flips the toggle when it can take input.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!CanTakeInput())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
