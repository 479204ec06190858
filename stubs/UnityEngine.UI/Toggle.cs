// Stand-in for UnityEngine.UI.Toggle: an on/off control; a change of isOn raises onValueChanged
// with the new value. In a ToggleGroup, turning one on turns the others off, and without
// allowSwitchOff the last one on cannot be turned off. A click (OnPointerClick, called by the host)
// flips it while it is active, enabled and interactable.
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

        [SerializeField]
        private ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        /// <summary>
        /// The group this toggle belongs to; setting it registers the toggle there.
        /// </summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group == value)
                {
                    return;
                }
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (m_Group != null)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value without raising onValueChanged (group rules still apply).
        /// </summary>
        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this))
            {
                // The last toggle on in a group that needs one on stays on.
                return;
            }
            m_IsOn = value;
            if (value && m_Group != null)
            {
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>
        /// A left click flips the toggle when it can take input.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!CanTakeInput())
            {
                return;
            }
            isOn = !isOn;
        }

        private void Awake()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
            }
        }

        private void OnDestroy()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }
    }
}
