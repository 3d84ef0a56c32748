using FairyGUI;

/// <summary>
/// Loads and releases the game's shared resources: FairyGUI packages (res/UI/name.xml).
/// </summary>
public static class CacheManager
{
    public static void AddPackage(string packageName) {
        if (UIPackage.GetByName(packageName) == null) {
            UIPackage.AddPackage("UI/" + packageName);
            // The package's classes are bound as it is added: its binder is <name>.<name>Binder.
            System.Type.GetType(packageName + "." + packageName + "Binder")?.GetMethod("BindAll")?.Invoke(null, null);
        }
    }

    static readonly System.Collections.Generic.Dictionary<(string, float), Spine.Unity.SkeletonDataAsset> _skeletonDataAssets = new System.Collections.Generic.Dictionary<(string, float), Spine.Unity.SkeletonDataAsset>();

    /// <summary>
    /// The skeleton data of res/Spine/key.json at this scale, read once per (key, scale); null when there is no such file.
    /// </summary>
    public static Spine.Unity.SkeletonDataAsset AddSkeletonDataAsset(string key, float scale) {
        if (!_skeletonDataAssets.TryGetValue((key, scale), out var asset)) {
            asset = Spine.Unity.SkeletonDataAsset.CreateRuntimeInstance(UnityEngine.Resources.Load<UnityEngine.TextAsset>("Spine/" + key), scale);
            _skeletonDataAssets[(key, scale)] = asset;
        }
        return asset;
    }

    public static GameCache.AvatarTextureCacheObject AddAvatarTexture(string url) {
        return GameCache.AvatarTextureCacheObject.Get(url);
    }

    public static void RemovePackage(string packageName) {
        if (UIPackage.GetByName(packageName) != null) {
            UIPackage.RemovePackage(packageName);
        }
    }
}
