// Stand-in for the Unity engine, written for this project: plain 2D physics. Bodies move by their
// velocity; overlapping colliders send trigger and collision messages; nothing is pushed apart.
// Rotation and scale are not applied to collider shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 center => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        public int pathCount = 1;
        internal Vector2[] points = new Vector2[0];
        /// <summary>
        /// Unlike Unity, which keeps a separate path for each index below pathCount, this stub
        /// ignores index and pathCount and holds a single path.
        /// </summary>
        public void SetPath(int index, Vector2[] points) => this.points = points;
        internal Vector2[] World => points.Select(p => center + p).ToArray();
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static (int, int) Pair(int a, int b) => a < b ? (a, b) : (b, a);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains(Pair(layer1, layer2));

        /// <summary>Nothing is hit: the stand-in has no ray casts.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray) => default;

        internal static void Clear()
        {
            ignored.Clear();
            contacts.Clear();
        }

        /// <summary>Enter and Stay (triggers) or Enter (collisions) to both objects; Exit when they part.</summary>
        internal static void Contacts()
        {
            var all = Engine.objects.Where(g => g.live).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Unlike Unity, which reports contacts only when at least one collider of the pair has
            // a Rigidbody2D, this stub tests every pair of enabled colliders.
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool was = contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, b, was ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    }
                    else if (!was)
                    {
                        // Collision pairs get only an Enter message here, whereas Unity also sends
                        // OnCollisionStay2D while they touch and OnCollisionExit2D when they part.
                        Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
                Send(a, b, "OnTriggerExit2D");
            contacts = now;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Tell(a, message, b);
            Tell(b, message, a);
        }

        static void Tell(Collider2D to, string message, object arg)
        {
            if (to.gameObject.live) to.gameObject.SendMessage(message, arg);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Vector2.Distance(ca.center, cb.center) <= ca.radius + cb.radius;
            if (a is PolygonCollider2D pa && b is PolygonCollider2D pb)
                return pa.World.Any(p => Inside(p, pb.World)) || pb.World.Any(p => Inside(p, pa.World));
            var circle = (a as CircleCollider2D) ?? (CircleCollider2D)b;
            var poly = ((a as PolygonCollider2D) ?? (PolygonCollider2D)b).World;
            if (Inside(circle.center, poly)) return true;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 p = poly[i], q = poly[(i + 1) % poly.Length], edge = q - p;
                float t = edge.sqrMagnitude == 0f ? 0f : Mathf.Clamp01(((circle.center.x - p.x) * edge.x + (circle.center.y - p.y) * edge.y) / edge.sqrMagnitude);
                if (Vector2.Distance(p + edge * t, circle.center) <= circle.radius) return true;
            }
            return false;
        }

        static bool Inside(Vector2 point, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > point.y) != (poly[j].y > point.y) &&
                    point.x < (poly[j].x - poly[i].x) * (point.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }
    }
}
