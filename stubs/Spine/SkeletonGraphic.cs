// Stand-in for Spine (spine-unity): a SkeletonGraphic whose AnimationState records the animation set on each track.
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
    public class AnimationState {
        public Dictionary<int, string> tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop) {
            tracks[trackIndex] = animationName;
        }
    }
}

namespace Spine.Unity {
    public class SkeletonGraphic : MonoBehaviour {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}
