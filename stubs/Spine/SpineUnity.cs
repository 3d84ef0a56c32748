// Stand-in for spine-unity (namespace Spine.Unity): SkeletonDataAsset (skeleton data read from a
// placeholder description, see SkeletonJson.cs), SkeletonRenderer (builds the Skeleton of its data
// asset and keeps a MeshRenderer; nothing is drawn), the interfaces and delegate that the game's
// own SkeletonAnimation implements, and the SpineAnimation attribute.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public interface ISkeletonAnimation
    {
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        Skeleton Skeleton { get; }
    }

    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeInDropdown = true, bool fallbackToTextField = false) { }
    }

    public class SkeletonDataAsset : UnityEngine.Object
    {
        public TextAsset skeletonJSON;
        /// <summary>Multiplies positions and sizes of the description.</summary>
        public float scale = 0.01f;

        SkeletonData m_SkeletonData;
        AnimationStateData m_StateData;

        /// <summary>A data asset for a placeholder skeleton description (res/Spine/&lt;key&gt;.json read as
        /// a TextAsset) at this scale; null when there is no file. The description is read at once;
        /// if it is invalid the error is logged and GetSkeletonData returns null.</summary>
        public static SkeletonDataAsset CreateRuntimeInstance(TextAsset skeletonDataFile, float scale)
        {
            if (skeletonDataFile == null) return null;
            var asset = new SkeletonDataAsset { skeletonJSON = skeletonDataFile, scale = scale, name = skeletonDataFile.name };
            asset.GetSkeletonData(false);
            return asset;
        }

        /// <summary>The skeleton data, read on first use; null (logged unless quiet) when it cannot be read.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (m_SkeletonData != null) return m_SkeletonData;
            if (skeletonJSON == null)
            {
                if (!quiet) Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name);
                return null;
            }
            try
            {
                m_SkeletonData = SkeletonJson.ReadSkeletonData(skeletonJSON.text, skeletonJSON.name, scale);
            }
            catch (Exception e) when (e is System.IO.InvalidDataException || e is System.Text.Json.JsonException || e is FormatException || e is InvalidOperationException)
            {
                if (!quiet) Debug.LogError("Error reading skeleton JSON file for SkeletonData asset " + name + ": " + e.Message);
                return null;
            }
            return m_SkeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (m_StateData != null) return m_StateData;
            SkeletonData data = GetSkeletonData(false);
            return data == null ? null : m_StateData = new AnimationStateData(data);
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public bool valid;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public MeshRenderer meshRenderer;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        /// <summary>Adds T to the GameObject and initializes it with the data asset.</summary>
        public static T AddSpineComponent<T>(GameObject gameObject, SkeletonDataAsset skeletonDataAsset) where T : SkeletonRenderer
        {
            T c = gameObject.AddComponent<T>();
            if (skeletonDataAsset != null)
            {
                c.skeletonDataAsset = skeletonDataAsset;
                c.Initialize(false);
            }
            return c;
        }

        public static T NewSpineGameObject<T>(SkeletonDataAsset skeletonDataAsset) where T : SkeletonRenderer =>
            AddSpineComponent<T>(new GameObject("New Spine GameObject"), skeletonDataAsset);

        public virtual void Awake()
        {
            Initialize(false);
        }

        public virtual void OnDisable() { }

        public virtual void OnDestroy()
        {
            valid = false;
        }

        /// <summary>Where Spine builds the mesh; nothing is drawn here.</summary>
        public virtual void LateUpdate() { }

        /// <summary>Puts the skeleton back in its setup pose.</summary>
        public virtual void ClearState()
        {
            if (skeleton != null) skeleton.SetToSetupPose();
        }

        /// <summary>Makes sure a MeshRenderer exists, then builds the skeleton from the data asset
        /// (valid = true) unless it is valid already and overwrite is false.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
            ClearState();
            valid = false;
            skeleton = null;
            if (skeletonDataAsset == null) return;
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            if (data == null) return;
            skeleton = new Skeleton(data);
            valid = true;
        }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>Declared so that the namespace exists for the game's using directive.</summary>
    public static class SpineModules { }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    /// <summary>Declared so that the namespace exists for the game's using directive.</summary>
    public static class AttachmentCloneExtensions { }
}
