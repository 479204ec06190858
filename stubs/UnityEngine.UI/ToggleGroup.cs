// Stand-in for UnityEngine.UI.ToggleGroup: keeps at most one of its toggles on; without
// allowSwitchOff the one on cannot be turned off by the user.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class ToggleGroup : MonoBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        private List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (toggle != null && !m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        /// <summary>
        /// Turns every other toggle of the group off, raising their onValueChanged(false) when
        /// sendCallback is true.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            Toggle[] toggles = m_Toggles.ToArray();
            for (int i = 0; i < toggles.Length; i++)
            {
                Toggle other = toggles[i];
                if (other == toggle || other == null || !other.isOn)
                {
                    continue;
                }
                bool allow = m_AllowSwitchOff;
                m_AllowSwitchOff = true;
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
                m_AllowSwitchOff = allow;
            }
        }

        internal bool AnyOtherToggleOn(Toggle toggle)
        {
            return m_Toggles.Exists(t => t != null && t != toggle && t.isOn);
        }
    }
}
