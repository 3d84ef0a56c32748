/// <summary>
/// Holds the ResourceConfig entries through SimpleConfigRoot and adds no behavior of its own.
/// </summary>
public class ResourceConfigRoot : SimpleConfigRoot<ResourceConfig>
{
    #region 操作
    #endregion
}
