/// <summary>
/// What draws a unit: a sprite or a Spine skeleton.
/// </summary>
public enum UnitAnimeType
{
    Sprite,
    Skeleton
}
