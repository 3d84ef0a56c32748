/// <summary>
/// Keeps ResourceData entries, built from ResourceConfigRoot, through SimpleDataRoot with no extra
/// behavior.
/// </summary>
public class ResourceDataRoot : SimpleDataRoot<ResourceConfig, ResourceData, ResourceConfigRoot>
{
    #region 操作
    #endregion
}
