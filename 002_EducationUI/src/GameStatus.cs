/// <summary>
/// The education screen's game loop state.
/// </summary>
public enum GameStatus
{
    None,
    Prepare,
    Start,
    Progress,
    Stop,
    Over
}
