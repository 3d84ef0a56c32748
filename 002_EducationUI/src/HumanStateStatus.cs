/// <summary>
/// Progress of a HumanState; Stay hands over to the next state, then it is Over.
/// </summary>
public enum HumanStateStatus
{
    None,
    Prepare,
    Stay,
    Over
}
