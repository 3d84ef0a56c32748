/// <summary>
/// An enum of five named client environments, Production being 0.
/// </summary>
public enum ClientEnv
{
    Production,
    Dev,
    Testing,
    Preview,
    Normal,
}
