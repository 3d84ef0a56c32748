/// <summary>
/// Ids of the built-in resource types.
/// </summary>
public class Resource
{
    public const int Gold = 1;//金币
    public const int Gem = 2;//钻石
}
