// Stand-in for the Unity engine's 2D physics (Collider2D, CircleCollider2D, Rigidbody2D, Collision2D,
// Physics2D): circles only, contacts reported, no bodies pushed apart.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        internal static void Reset() => ignored.Clear();

        internal static void Step()
        {
        }
    }
}
