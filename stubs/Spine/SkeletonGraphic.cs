// Stand-in for the Spine runtime's UI skeleton: only its animation state.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        private Spine.AnimationState m_AnimationState;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (m_AnimationState == null)
                {
                    m_AnimationState = new Spine.AnimationState();
                }
                return m_AnimationState;
            }
        }
    }
}
