// Plain stand-in for the Spine runtime's skeleton (spine-csharp): no bones, slots or attachments are posed or drawn.
// No skeleton files are loaded: SkeletonData makes each skin and animation the first time it is asked for one by name.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
    }

    public class SkeletonData
    {
        private readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Skin FindSkin(string skinName)
        {
            Skin skin;
            if (!skins.TryGetValue(skinName, out skin))
            {
                skin = skins[skinName] = new Skin();
            }
            return skin;
        }

        // Duration 1 second unless a caller sets it.
        public Animation FindAnimation(string animationName)
        {
            Animation animation;
            if (!animations.TryGetValue(animationName, out animation))
            {
                animation = animations[animationName] = new Animation(animationName, 1f);
            }
            return animation;
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public bool flipX;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        // Nothing is drawn, so a skin changes nothing.
        public void SetSkin(Skin newSkin)
        {
        }

        public void SetSlotsToSetupPose()
        {
        }
    }
}
