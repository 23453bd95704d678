// Stand-in for the spine-unity runtime 3.5 (Spine, Spine.Unity): keeps what each track plays; the host says when a clip completes.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        // Stand-in extra: the animation set on each track and whether it loops.
        public readonly Dictionary<int, (string name, bool loop)> Tracks = new Dictionary<int, (string name, bool loop)>();

        public void SetAnimation(int trackIndex, string animationName, bool loop) { Tracks[trackIndex] = (animationName, loop); }

        /// <summary>Stand-in extra: plays Spine's part when the track's clip reaches its end.</summary>
        public void FireComplete(int trackIndex, int loopCount = 1) { Complete?.Invoke(this, trackIndex, loopCount); }
    }

    public class Skeleton
    {
        // Stand-in extra: how many times the bones were put back in the setup pose.
        public int SetupPoseCount;

        public void SetToSetupPose() { SetupPoseCount++; }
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
