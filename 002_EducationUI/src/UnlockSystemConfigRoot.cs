/// <summary>
/// 解锁系统文件配置的根
/// </summary>
public class UnlockSystemConfigRoot : SimpleConfigRoot<UnlockSystemConfig>
{
};
