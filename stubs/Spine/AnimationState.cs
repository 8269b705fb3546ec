// Stand-in for the Spine runtime: an animation state that records the animation last set.
namespace Spine
{
    public class AnimationState
    {
        public string CurrentAnimation { get; private set; }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            CurrentAnimation = animationName;
        }
    }
}
