// Stand-in for the spine-unity runtime 3.5 (Spine, Spine.Unity): skeleton animation is drawing, which is not rebuilt here, so clips never run and Complete never fires.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        public void SetAnimation(int trackIndex, string animationName, bool loop) { }
    }

    public class Skeleton
    {
        public void SetToSetupPose() { }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        public Spine.AnimationState state = new Spine.AnimationState();
    }
}
