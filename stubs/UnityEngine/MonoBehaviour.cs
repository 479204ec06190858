// Stand-in for UnityEngine's MonoBehaviour: game scripts, with coroutines and Invoke on the simulated clock.
// Messages (Awake, OnEnable, Start, Update, ...) are found by name and called by Engine.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        // Lifecycle bookkeeping, owned by Engine (never copied by Instantiate).
        internal bool m_Awoken;
        internal bool m_OnEnabledCalled;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal int m_Order;

        /// <summary>Runs the routine's first step now, the rest on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>Calls the named method (any access level) after time simulated seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this);
        }
    }
}
