/*
 * Extends AIPath with a callback that runs after the base arrival handling.
 */
namespace Pathfinding
{
    public class HumanAiPath:AIPath
    {
        public System.Action onTargetReachedAction;
        public override void OnTargetReached()
        {
            base.OnTargetReached();
            onTargetReachedAction?.Invoke();


            
        }
    }
}
