// Stand-in for UnityEngine's Animator and AnimationEvent: Play records the state (clip events are not
// simulated; the host calls event methods itself).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        /// <summary>The state last given to Play, or null.</summary>
        public string currentState { get; private set; }

        /// <summary>Every state given to Play, in order.</summary>
        public readonly List<string> playedStates = new List<string>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            playedStates.Add(stateName);
        }

        public void SetTrigger(string name) => m_Parameters[name] = true;
        public void ResetTrigger(string name) => m_Parameters.Remove(name);
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => m_Parameters[name] = value;
        public int GetInteger(string name) => m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public float GetFloat(string name) => m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;

        public void Rebind()
        {
            currentState = null;
        }
    }

    public sealed partial class AnimationEvent
    {
        public string stringParameter { get; set; } = "";
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string functionName { get; set; } = "";
        public float time { get; set; }
    }
}
