// Stand-in for the Spine runtime (spine-csharp and spine-unity): a skeleton component keeps its
// data asset and initial skin name; Initialize builds a Skeleton that records its skin and colour.
// Nothing is drawn or animated, and skin names are not checked against the (blank) data asset.
using UnityEngine;

namespace Spine
{
    public class Skin
    {
        public Skin(string name) { Name = name; }

        public string Name { get; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; } = new Skin("default");

        public float R { get; set; } = 1;
        public float G { get; set; } = 1;
        public float B { get; set; } = 1;
        public float A { get; set; } = 1;

        /// <summary>Records the skin; null or empty keeps the default skin.</summary>
        public void SetSkin(string skinName) => Skin = new Skin(string.IsNullOrEmpty(skinName) ? "default" : skinName);

        /// <summary>The tint of the whole skeleton (spine-unity's SetColor extension, here a member).</summary>
        public void SetColor(Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }
    }
}

namespace Spine.Unity
{
    /// <summary>The imported skeleton data; a blank placeholder here.</summary>
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "";

        [System.NonSerialized] private Skeleton m_Skeleton;

        /// <summary>The skeleton built by Initialize; null while there is no data asset.</summary>
        public Skeleton skeleton => m_Skeleton;

        public virtual void Awake() => Initialize(false);

        /// <summary>
        /// Builds the skeleton from the data asset with the initial skin; without overwrite an
        /// existing skeleton is kept. With no data asset there is no skeleton.
        /// </summary>
        public virtual void Initialize(bool overwrite)
        {
            if (m_Skeleton != null && !overwrite) return;
            m_Skeleton = null;
            if (skeletonDataAsset == null) return;
            m_Skeleton = new Skeleton();
            m_Skeleton.SetSkin(initialSkinName);
        }
    }

    public class SkeletonMecanim : SkeletonRenderer { }
}
