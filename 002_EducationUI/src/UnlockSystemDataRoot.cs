/// <summary>
/// 解锁系统数据的根
/// </summary>
public class UnlockSystemDataRoot : SimpleDataRoot<UnlockSystemConfig, UnlockSystemData,UnlockSystemConfigRoot>
{
};
