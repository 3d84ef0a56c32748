using FairyGUI;

/// <summary>
/// Loads and releases the game's shared resources: FairyGUI packages (res/UI/name.xml).
/// </summary>
public static class CacheManager
{
    public static void AddPackage(string packageName) {
        if (UIPackage.GetByName(packageName) == null) {
            UIPackage.AddPackage("UI/" + packageName);
        }
    }

    public static void RemovePackage(string packageName) {
        if (UIPackage.GetByName(packageName) != null) {
            UIPackage.RemovePackage(packageName);
        }
    }
}
