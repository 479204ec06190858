// Stand-in for UnityEngine.Events.UnityEvent<T0>: the one-argument event behind Toggle's and
// Slider's onValueChanged. Listeners are plain delegates in a List field; no static state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// An event with one argument; concrete events derive from it, as in Unity.
    /// </summary>
    [Serializable]
    public abstract partial class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Calls.RemoveAll(c => c == call);
        }

        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] calls = m_Calls.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i](arg0);
            }
        }
    }
}
