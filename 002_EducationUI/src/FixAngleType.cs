/// <summary>
/// How Unit.fixAngle turns a unit toward a direction: Zero rotates it, Left and Right mirror it.
/// </summary>
public enum FixAngleType
{
    Zero,
    Left,
    Right,
    FaceToVelocity
}
