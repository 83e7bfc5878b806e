// Plain stand-in for the Spine runtime's Unity components (spine-unity): they draw nothing;
// SkeletonAnimation advances its AnimationState each frame so that its callbacks fire.
// As in Unity, the skeleton and state are not serialised: each copy made by Instantiate has its own.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName = "default";
        [System.NonSerialized]
        public Skeleton skeleton = new Skeleton(new SkeletonData());
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized]
        public Spine.AnimationState state;
        public float timeScale = 1f;

        public Spine.AnimationState AnimationState { get { return state; } }

        public SkeletonAnimation()
        {
            state = new Spine.AnimationState(skeleton.data);
        }

        private void Update()
        {
            // Only advances the state; unlike spine-unity, the skeleton is never posed.
            state.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonUtility : MonoBehaviour
    {
        public void UnregisterAllBone()
        {
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public SkeletonUtility skeletonUtility;
    }
}
