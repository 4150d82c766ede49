// Stands in for spine-unity's SkeletonGraphic (Spine skeletal animation on a UI graphic): it draws nothing and remembers the animation set on each track.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        // Stand-in: the animation name and loop flag last set on each track, for the host to show.
        public readonly Dictionary<int, (string Name, bool Loop)> Tracks = new Dictionary<int, (string Name, bool Loop)>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Tracks[trackIndex] = (animationName, loop);
        }
    }

    public class Skeleton
    {
        // The stand-in has no slots or attachments, so there is nothing to put back.
        public void SetSlotsToSetupPose()
        {
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        AnimationState state;
        Skeleton skeleton;

        public AnimationState AnimationState => state ??= new AnimationState();
        public Skeleton Skeleton => skeleton ??= new Skeleton();
    }
}
