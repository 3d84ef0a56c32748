/*
 * Sound, music and animation names; the first four are const, the other three static fields that
 * can be reassigned.
 */
using UnityEngine;

public sealed class CommonDefine
{
    public const string PopupWindowSFX = "PopupWindow";
    public const string ButtonClickSFX = "ButtonClick";
    public const string LoadingSFX = "Loading";
    public const string ShopBGMSFX = "ShopBGM";
    public static string EducationBGM = "EducationBGM";
    public static string BattleBGM = "BattleBGM";

    public static string ShakeAnimate = "ShakeAnimate";
}
