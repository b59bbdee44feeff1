// Stand-in for the Spine runtime for Unity (Spine.Unity): a SkeletonGraphic whose AnimationState
// prints the animation it is asked to play, and SkeletonDataAsset as a blank asset.
using System;

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    public class SkeletonGraphic : UnityEngine.Component
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;

        public AnimationState AnimationState { get; private set; }

        public void Initialize(bool overwrite)
        {
            AnimationState = new AnimationState { owner = this };
        }
    }

    public class AnimationState
    {
        internal SkeletonGraphic owner;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Console.WriteLine("Spine: " + owner.skeletonDataAsset.name + " plays " + animationName);
        }
    }
}
