// Stand-in of the Spine runtime (Spine, Spine.Unity): skeleton data holders for the skeleton utility and animator components.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skin
    {
        public string Name { get; }

        public Skin(string name)
        {
            Name = name;
        }
    }

    public class SkeletonData
    {
        public List<Skin> Skins { get; } = new List<Skin>();
    }

    public class Skeleton
    {
        public bool FlipX;
        public Skin Skin;
        public SkeletonData Data { get; } = new SkeletonData();

        public void SetSkin(string skinName)
        {
            // A name with no matching skin sets Skin to null here; the Spine runtime throws an
            // ArgumentException instead.
            Skin = Data.Skins.Find(s => s.Name == skinName);
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
    }

    public class SkeletonAnimator : SkeletonRenderer
    {
        public class AnimFilter
        {
            public bool enabled;
            public int target;
            public int def;
            public int current;
        }

        public AnimFilter animFilter = new AnimFilter();
    }

    public class SkeletonUtility : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;

        void Awake()
        {
            if (skeletonRenderer == null)
            {
                skeletonRenderer = GetComponent<SkeletonRenderer>();
            }
        }
    }
}
