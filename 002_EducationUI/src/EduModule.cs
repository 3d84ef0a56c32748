/*
 * Shared constants: numeric ids for the user, gold, gem and energy UI parts, string names of data
 * modules such as account, building and battle, and the names of the main and event scenes.
 */
using UnityEngine;


public class EduUI
{
    public const int User  = 1;
    public const int Gold  = 2;
    public const int Gem  = 3;
    public const int Energy  = 4;
}

// 定义模块 单机无所谓，联网统计要用这个划分模块
public class EduModule
{
    public const string UserBase = "userBase"; // 用户基础信息模块，其实是一样的，这里作为演示区分两个模块
    public const string User = "user";
    public const string UnlockSystem = "unlockSystem";
    public const string Resource = "resource";
    public const string Guide = "guide";
    public const string Stage = "stage";
    public const string Account = "account";
    public const string Battle = "battle";
    public const string Energy = "energy";
    public const string City = "city";
    public const string Human = "human";
    /// <summary>
    /// BuildingDataHandler uses this name as its module.
    /// </summary>
    public const string Building = "building";
}

public class EduScene
{
    public const string Main = "main";
    public const string Event = "event";

}
