/// <summary>
/// Holds a single global static flag, OnDestroying, which starts false.
/// </summary>
public static class TEST {

    public static bool OnDestroying = false;

}
