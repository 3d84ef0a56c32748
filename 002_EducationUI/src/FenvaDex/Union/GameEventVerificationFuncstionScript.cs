namespace FenvaDex.Union
{
    /// <summary>
    /// The game event verification section: the SDK checks the reported events on its own side, so
    /// an item here is only logged.
    /// </summary>
    public class GameEventVerificationFuncstionScript : Singeton<GameEventVerificationFuncstionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            Log.D("game_event_verification: " + itemNameId);
        }
    }
}
