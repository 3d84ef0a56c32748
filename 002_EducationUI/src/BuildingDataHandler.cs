/// <summary>
/// Serves the building settings root under the building module's name.
/// </summary>
public class BuildingDataHandler : SimpleConfigHandler<BuildingConfigRoot, BuildingDataHandler>
{
    public override string module => EduModule.Building;
}
