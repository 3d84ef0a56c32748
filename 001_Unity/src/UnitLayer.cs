/// <summary>
/// Unity physics layers of the units (user layers start at 8). UnitIgnoreLayer covers
/// [ControlBody, Max).
/// </summary>
public enum UnitLayer
{
    ControlBody = 8,
    Human,
    Building,
    Room,
    Unit,
    Max,
}
