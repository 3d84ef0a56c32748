namespace FenvaDex.Union
{
    /// <summary>
    /// The game settings section: its items (the SDK's background music on and off) are run by
    /// FunctionDispatcher for every section, so nothing is left to do here.
    /// </summary>
    public class GameSettingsFunctionScript : Singeton<GameSettingsFunctionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            Log.D("game_settings: " + itemNameId);
        }
    }
}
