// Stand-in for the A* Pathfinding Project's local avoidance components (namespace Pathfinding.RVO):
// RVOController, RVONavmesh, RVOSimulator and MovementPlane. Their settings are kept; agents are
// not steered around each other.
using UnityEngine;

namespace Pathfinding.RVO
{
    public enum MovementPlane { XZ, XY }

    public class RVOController : MonoBehaviour
    {
        public int maxNeighbours = 10;
        public bool lockWhenNotMoving;
    }

    public class RVONavmesh : MonoBehaviour
    {
        public float wallHeight = 5f;
    }

    public class RVOSimulator : MonoBehaviour
    {
        public MovementPlane movementPlane = MovementPlane.XZ;
    }
}
