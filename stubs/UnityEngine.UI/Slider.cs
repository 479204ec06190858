// Stand-in for UnityEngine.UI.Slider: a value kept between its minimum and maximum; a change raises
// onValueChanged with the new value. The host drags the handle through UserSetValue, which, like
// a user's drag, does nothing unless the slider is active, enabled and interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Slider : Selectable
    {
        [Serializable]
        public partial class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_MinValue = 0f;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        /// <summary>
        /// Host-facing: what the user's drag of the handle to newValue does. It takes effect only
        /// while the slider is active in the hierarchy, enabled and interactable; returns whether
        /// it did.
        /// </summary>
        public bool UserSetValue(float newValue)
        {
            if (!CanTakeInput())
            {
                return false;
            }
            value = newValue;
            return true;
        }

        private void Set(float input, bool sendCallback)
        {
            float lo = Mathf.Min(m_MinValue, m_MaxValue);
            float hi = Mathf.Max(m_MinValue, m_MaxValue);
            float v = Mathf.Clamp(input, lo, hi);
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}
