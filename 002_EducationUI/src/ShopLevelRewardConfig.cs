/// <summary>
/// Maps one user level to the reward id granted at that level.
/// </summary>
public class ShopLevelRewardConfig
{
    public int Level { get; set; }
    public int RewardId { get; set; }
}
