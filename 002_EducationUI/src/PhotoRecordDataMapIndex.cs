/// <summary>
/// The map a photo was taken on (its art is "ui://EducationUI/Map" + index).
/// </summary>
public static class PhotoRecordDataMapIndex
{
    public const int Battle = 1;
}
