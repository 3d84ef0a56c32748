using UnityEngine;

/// <summary>
/// 加减方式
/// </summary>
public class EduStatMethod
{
    /// <summary>
    /// Reduce is 0; a default int therefore reads as a reduction.
    /// </summary>
    public const int Reduce = 0;
    public const int Add = 1;
}

/// <summary>
/// 定义item_type
/// </summary>
public class StatItemType
{
    /// <summary>
    /// Reported item_type codes.
    /// </summary>
    public const int ItemResource = 0;
    public const int ItemEquip = 1;
}

/// <summary>
/// 定义item_id
/// </summary>
public class StatItemId
{
    /// <summary>
    /// Pairs with StatItemName.Energy for the same item.
    /// </summary>
    public const int Energy = 1;
}

public class StatItemName
{
    public const string Energy = "能量";
}
