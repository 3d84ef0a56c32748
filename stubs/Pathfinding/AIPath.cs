// Stand-in for the A* Pathfinding Project's movement components (namespace Pathfinding): AIPath,
// AIDestinationSetter and SimpleSmoothModifier. A path here is the straight line to the
// destination (no graph search, no obstacle avoidance, so smoothing leaves it as it is): AIPath
// moves its transform along it at maxSpeed in its movement plane and reports the end of it.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>ZAxisForward: a 2D agent moving in the XY plane; YAxisForward: a 3D one moving in XZ.</summary>
    public enum OrientationMode { ZAxisForward, YAxisForward }

    public enum CloseToDestinationMode { Stop, ContinueToExactDestination }

    public class AIPath : MonoBehaviour
    {
        public float radius = 0.5f;
        public float maxSpeed = 1f;
        public float maxAcceleration = -2.5f;
        public bool enableRotation = true;
        /// <summary>Kept; not applied (agents move in their plane only).</summary>
        public Vector3 gravity = new Vector3(float.NaN, float.NaN, float.NaN);
        public OrientationMode orientation = OrientationMode.YAxisForward;
        public CloseToDestinationMode whenCloseToDestination = CloseToDestinationMode.Stop;
        public float endReachedDistance = 0.2f;
        public float pickNextWaypointDist = 2f;

        /// <summary>Called before each path search (AIDestinationSetter sets the destination here).</summary>
        public System.Action onSearchPath;

        static readonly Vector3 s_Nowhere = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        Vector3 m_PathEnd;
        bool m_EndReported;

        /// <summary>Where the agent is heading; infinite (no destination) until set.</summary>
        public Vector3 destination { get; set; } = s_Nowhere;
        public bool hasPath { get; private set; }
        public bool reachedEndOfPath { get; protected set; }

        /// <summary>Makes the path the line to the current destination; a new end point starts a new arrival.</summary>
        public void SearchPath()
        {
            onSearchPath?.Invoke();
            Vector3 end = destination;
            if (float.IsInfinity(end.x) || float.IsInfinity(end.y) || float.IsInfinity(end.z)) return;
            if (hasPath && end == m_PathEnd) return;
            m_PathEnd = end;
            hasPath = true;
            m_EndReported = false;
            reachedEndOfPath = PlaneDistance(transform.position, m_PathEnd) <= endReachedDistance;
        }

        /// <summary>Called once when the agent arrives at the end of its path.</summary>
        public virtual void OnTargetReached() { }

        void Update()
        {
            SearchPath();
            if (!hasPath) return;
            if (!reachedEndOfPath)
            {
                Vector3 pos = transform.position, end = m_PathEnd;
                if (orientation == OrientationMode.ZAxisForward) end.z = pos.z;
                else end.y = pos.y;
                transform.position = Vector3.MoveTowards(pos, end, maxSpeed * Time.deltaTime);
            }
            reachedEndOfPath = PlaneDistance(transform.position, m_PathEnd) <= endReachedDistance;
            if (reachedEndOfPath && !m_EndReported)
            {
                m_EndReported = true;
                OnTargetReached();
            }
        }

        float PlaneDistance(Vector3 a, Vector3 b) =>
            orientation == OrientationMode.ZAxisForward ? Vector2.Distance(a, b) : Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
    }

    /// <summary>Sets its AIPath's destination to the target's position before each search (which
    /// AIPath makes every frame).</summary>
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
        AIPath m_Ai;

        void OnEnable()
        {
            m_Ai = GetComponent<AIPath>();
            if (m_Ai != null) m_Ai.onSearchPath += SetDestination;
        }

        void OnDisable()
        {
            if (m_Ai != null) m_Ai.onSearchPath -= SetDestination;
        }

        void SetDestination()
        {
            if (target != null && m_Ai != null) m_Ai.destination = target.position;
        }
    }

    /// <summary>Settings only: paths here are straight lines, which smoothing does not change.</summary>
    public class SimpleSmoothModifier : MonoBehaviour
    {
        public enum SmoothType { Simple, Bezier, OffsetSimple, CurvedNonuniform }

        public SmoothType smoothType = SmoothType.Simple;
        public int subdivisions = 2;
        public int iterations = 2;
        public bool uniformLength = true;
        public float maxSegmentLength = 2f;
        public float bezierTangentLength = 0.4f;
        public float offset = 0.2f;
        public float factor = 0.1f;
    }
}
