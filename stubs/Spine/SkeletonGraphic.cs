// Stand-in for spine-unity's SkeletonGraphic (namespace Spine.Unity): a skeleton drawn on a UI
// canvas; its AnimationState is advanced by its own Update while it is active and enabled.
using UnityEngine;

namespace Spine.Unity
{
    public partial class SkeletonGraphic : MonoBehaviour
    {
        private Spine.AnimationState m_State = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (m_State == null)
                {
                    m_State = new Spine.AnimationState();
                }
                return m_State;
            }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
