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

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            playedStates.Add(stateName);
        }
    }

    public sealed partial class AnimationEvent
    {
        public string stringParameter { get; set; } = "";
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
    }
}
