// Stand-in for the Unity engine's 2D physics (Collider2D, CircleCollider2D, Rigidbody2D, Collision2D,
// Physics2D): circles only, contacts reported, no bodies pushed apart.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
            }
        }
    }

    /// <summary>
    /// Holds nothing and never moves its object, unlike Unity, where a dynamic Rigidbody2D is moved
    /// by gravity and the physics step.
    /// </summary>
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
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        // Reports each start of an overlap between two enabled circles of active scene objects.
        internal static void Step()
        {
            var colliders = new List<CircleCollider2D>();
            foreach (GameObject go in Host.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is CircleCollider2D circle && circle.enabled && !circle.destroyed) colliders.Add(circle);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    // Any two circles can report a contact here, even with no Rigidbody2D on
                    // either; Unity reports contacts only when at least one collider has a
                    // Rigidbody2D.
                    if (!(bodyA is null) && ReferenceEquals(bodyA, bodyB) || ignored.Contains(la < lb ? (la, lb) : (lb, la))) continue;
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.worldRadius + b.worldRadius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            // Only enter messages are sent; Unity also sends the Stay and Exit messages for
            // triggers and collisions.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter2D", b);
                    Tell(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = Body(b) });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { gameObject = Body(a) });
                }
            }
        }

        static GameObject Body(Collider2D c) => c.attachedRigidbody is Rigidbody2D body ? body.gameObject : c.gameObject;

        // The message goes to the scripts of the collider's object and of its Rigidbody2D's object.
        static void Tell(Collider2D c, string message, object other)
        {
            if (!c) return;
            GameObject own = c.gameObject, body = Body(c);
            foreach (GameObject target in body == own ? new[] { own } : new[] { own, body })
                foreach (Component script in target.components.ToArray())
                    if (script is MonoBehaviour && script) Host.Send(script, message, other);
        }
    }
}
