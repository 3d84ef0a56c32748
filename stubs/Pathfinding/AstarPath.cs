// Stand-in for the A* Pathfinding Project's graph host (AstarPath, global namespace) and graphs
// (namespace Pathfinding): AstarData, NavGraph, GridGraph, GraphCollision. Scan records which
// graphs were scanned and makes each grid's width x depth nodes (counted only: there is no physics
// to test obstacles with, and AIPath does not search graphs).
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    /// <summary>The AstarPath that woke last (and is not destroyed).</summary>
    public static AstarPath active;

    public AstarData data = new AstarData();

    /// <summary>Host side: every graph scanned, in scan order (a graph scanned twice is listed twice).</summary>
    public readonly List<NavGraph> ScannedGraphs = new List<NavGraph>();

    void Awake() => active = this;

    void OnDestroy()
    {
        if (active == this) active = null;
    }

    /// <summary>Scans every graph.</summary>
    public void Scan()
    {
        foreach (var graph in data.graphs)
        {
            graph.ScanInternal();
            ScannedGraphs.Add(graph);
        }
    }
}

namespace Pathfinding
{
    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        public NavGraph AddGraph(Type type)
        {
            if (!typeof(NavGraph).IsAssignableFrom(type)) throw new ArgumentException(type + " is not a graph type");
            var graph = (NavGraph)Activator.CreateInstance(type);
            Array.Resize(ref graphs, graphs.Length + 1);
            graphs[graphs.Length - 1] = graph;
            return graph;
        }
    }

    public abstract class NavGraph
    {
        /// <summary>Nodes made by the last scan.</summary>
        public abstract int CountNodes();

        internal abstract void ScanInternal();
    }

    public class GraphCollision
    {
        public bool use2D;
        public LayerMask mask;
    }

    /// <summary>A width x depth grid of nodeSize cells centred on center, turned by rotation (Euler
    /// degrees; (270, 270, 90) lays it in the XY plane as the game sets it).</summary>
    public class GridGraph : NavGraph
    {
        public int width;
        public int depth;
        public float nodeSize = 1f;
        public Vector3 center;
        public Vector3 rotation;
        public GraphCollision collision = new GraphCollision();

        int m_ScannedNodes;

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            this.width = width;
            this.depth = depth;
            this.nodeSize = nodeSize;
        }

        public override int CountNodes() => m_ScannedNodes;

        internal override void ScanInternal() => m_ScannedNodes = width > 0 && depth > 0 ? width * depth : 0;
    }
}
