// Stand-in for UnityEngine.UI.Button: a click raises onClick, but only while the button is
// active in the hierarchy, enabled and interactable (the game disables buttons to stop double
// taps). The host clicks a button by calling OnPointerClick, as Unity's event system does.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public partial class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// A click invokes onClick when the button can take input; otherwise nothing.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!CanTakeInput())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }
}
