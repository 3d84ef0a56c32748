public static class IntConvert
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// A random index in [0, count).
    /// </summary>
    public static int toCCRandomIndex(int count) {
        return count <= 0 ? 0 : random.Next(count);
    }

    public static bool isNotFound(int index) {
        return index == IC.NotFound;
    }
}

/// <summary>
/// Shared integer constants.
/// </summary>
public static class IC
{
    public const int NotFound = -1;
}

/// <summary>
/// Mathf for doubles.
/// </summary>
public static class Mathd
{
    public static double Max(double a, double b) {
        return System.Math.Max(a, b);
    }

    public static double Min(double a, double b) {
        return System.Math.Min(a, b);
    }

    public static double Pow(double a, double b) {
        return System.Math.Pow(a, b);
    }
}
