// Stand-in for UnityEngine.Events.UnityEvent: a list of runtime listeners invoked in the order
// they were added. Listeners are plain delegates in a List field, so Instantiate's deep copy can
// rebind them to the copied hierarchy; there is no static state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// An event without arguments, as used by Button.onClick and serialized game events.
    /// </summary>
    [Serializable]
    public partial class UnityEvent
    {
        private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }
            m_Calls.Add(call);
        }

        /// <summary>
        /// Calls the listeners registered when Invoke starts; listeners added or removed by a
        /// listener take effect on the next Invoke.
        /// </summary>
        public void Invoke()
        {
            UnityAction[] calls = m_Calls.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i]();
            }
        }
    }
}
