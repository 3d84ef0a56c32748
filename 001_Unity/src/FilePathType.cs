/// <summary>
/// An enum with one member, StreamingAssets, whose value is 0.
/// </summary>
public enum FilePathType
{
    StreamingAssets,
}
