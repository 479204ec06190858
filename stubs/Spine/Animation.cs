// Stand-in for Spine's Animation (namespace Spine): an animation's name and length.
using System;

namespace Spine
{
    [Serializable]
    public partial class Animation
    {
        private readonly string m_Name;
        private readonly float m_Duration;

        public Animation(string name, float duration)
        {
            m_Name = name;
            m_Duration = duration;
        }

        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Length in seconds.
        /// </summary>
        public float Duration
        {
            get { return m_Duration; }
        }
    }
}
