using UnityEngine;

//Constants related to the screen
public static class ScreenParams
{
    public static float Height = 2668;      // 设计高，逻辑坐标高度，单位 px
    public static float Width = 1500;       // 设计宽，逻辑坐标宽度，单位 px
    public static int PiggyBankSortingOrder = 999; // 999是防止有些界面sortingorder加的很大
    public static int GuideLayerSortingOrder = 1000;
    /// <summary>
    /// The highest of the three orders, so the adapter layer draws above the guide (1000) and piggy
    /// bank (999) layers.
    /// </summary>
    public static int AdapterIPhoneXSortingOrder = 9999;
    public static float IphoneXTopHeight = 132;     // IPhoneX 适配顶部高度
    public static float IphoneXBottomHeight = 102;  // IPhoneX 适配底部高度
}
