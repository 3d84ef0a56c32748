// Stand-in for Unity's 2D physics (UnityEngine): Rigidbody2D, the colliders, Collision2D,
// ContactPoint2D, Physics2D's layer collision matrix and LayerMask. Bookkeeping only: bodies keep
// the values set on them and nothing is simulated, so no contact or trigger message is sent.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Static = 2 }

    public enum CollisionDetectionMode2D { Discrete = 0 }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public bool freezeRotation { get; set; }
        public float angularVelocity { get; set; }
        public Vector2 velocity { get; set; }
        public Vector2 centerOfMass { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useAutoMass { get; set; }
        public float mass { get; set; } = 1f;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        /// <summary>The body's world position is its transform's (x, y); setting it moves the transform.</summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>Fills the array with this collider's current contact points and returns their count;
        /// nothing is simulated, so there are none and the array is left as it is.</summary>
        public int GetContacts(ContactPoint2D[] contacts) => 0;
    }

    /// <summary>One path (index 0), as a new collider has.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] m_Path = new Vector2[0];

        public Vector2[] GetPath(int index)
        {
            CheckIndex(index);
            return (Vector2[])m_Path.Clone();
        }

        /// <summary>Copies the points in; a null array leaves the path empty.</summary>
        public void SetPath(int index, Vector2[] points)
        {
            CheckIndex(index);
            m_Path = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }

        static void CheckIndex(int index)
        {
            if (index != 0) throw new ArgumentOutOfRangeException(nameof(index), "Path index is out of bounds.");
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>What a collision message carries (nothing sends one here): the other party's collider.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; }
    }

    public static class Physics2D
    {
        // s_Ignored[a, b] == s_Ignored[b, a]: true when layers a and b do not collide.
        static readonly bool[,] s_Ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            CheckLayer(layer1);
            CheckLayer(layer2);
            s_Ignored[layer1, layer2] = s_Ignored[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            CheckLayer(layer1);
            CheckLayer(layer2);
            return s_Ignored[layer1, layer2];
        }

        static void CheckLayer(int layer)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer), "Layer numbers must be between 0 and 31.");
        }

        internal static void Reset() => Array.Clear(s_Ignored, 0, s_Ignored.Length);
    }

    public struct LayerMask
    {
        /// <summary>The project's layers: Unity's built-in ones (0-5) and, from 8 up, the game's
        /// physics layers, named and numbered as its UnitLayer enum (ControlBody = 8 ... Unit = 12).</summary>
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "ControlBody", "Human", "Building", "Room", "Unit",
        };

        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator LayerMask(int value) => new LayerMask { m_Mask = value };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(s_Names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (var name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
