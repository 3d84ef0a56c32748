/*
 * Chinese labels used as statistic values for success, failure and an upgrade reason.
 */
using UnityEngine;

public class EduStatKey
{
    public const string SuccResult = "成功";
    public const string FailResult = "失败";
}

public class EduReason
{
    public const string Upgrade = "升级";
}
