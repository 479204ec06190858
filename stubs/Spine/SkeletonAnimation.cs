// Stand-in for spine-unity's SkeletonAnimation (namespace Spine.Unity): a skeleton in the scene
// whose AnimationState is advanced by its own Update, so an inactive or disabled skeleton's
// animation does not run. The state is reached through the AnimationState property or the older
// public field state (the same object).
using UnityEngine;

namespace Spine.Unity
{
    public partial class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>
        /// The animation state (older spine-unity's public field).
        /// </summary>
        public Spine.AnimationState state = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new Spine.AnimationState();
                }
                return state;
            }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
