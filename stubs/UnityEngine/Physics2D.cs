// Stand-in for the Unity engine's 2D physics (not Unity's code): boxes that fall, touch, push apart
// and report triggers and collisions, and a raycast; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime; // mass 1
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Touch = 1e-3f;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 is null || collider2 is null) throw new NullReferenceException();
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        static List<BoxCollider2D> Colliders() =>
            Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

        internal static void Step()
        {
            foreach (var rb in Engine.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(Dynamic).ToList())
            {
                rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * Time.deltaTime);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var all = Colliders();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    BoxCollider2D a = all[i], b = all[j];
                    if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    var rbA = a.GetComponent<Rigidbody2D>();
                    var rbB = b.GetComponent<Rigidbody2D>();
                    if ((rbA == null && rbB == null) || ignored.Contains((a, b)) || Root(a.gameObject) == Root(b.gameObject)) continue;
                    Vector2 pa = a.transform.position, pb = b.transform.position;
                    // Boxes are treated as axis-aligned and unscaled, unlike Unity, where a
                    // BoxCollider2D is rotated and scaled with its transform.
                    float dx = (a.size.x + b.size.x) / 2 - Math.Abs(pa.x - pb.x);
                    float dy = (a.size.y + b.size.y) / 2 - Math.Abs(pa.y - pb.y);
                    if (dx < -Touch || dy < -Touch) continue;
                    now.Add((a, b));
                    bool isNew = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Triggers get only the enter message and nothing else, unlike Unity,
                        // which also sends OnTriggerStay2D and OnTriggerExit2D; collisions here
                        // get no OnCollisionExit2D either.
                        if (!isNew) continue;
                        foreach (var s in a.gameObject.GetComponents<MonoBehaviour>()) s.Send("OnTriggerEnter2D", b);
                        foreach (var s in b.gameObject.GetComponents<MonoBehaviour>()) s.Send("OnTriggerEnter2D", a);
                        continue;
                    }
                    // normal points from b toward a, along the axis of least overlap
                    var normal = dx < dy ? new Vector2(pa.x >= pb.x ? 1 : -1, 0) : new Vector2(0, pa.y >= pb.y ? 1 : -1);
                    float depth = Math.Max(Math.Min(dx, dy), 0);
                    bool moveA = Dynamic(rbA), moveB = Dynamic(rbB);
                    float share = moveA && moveB ? 0.5f : 1f;
                    if (moveA) PushOut(rbA, normal, depth * share);
                    if (moveB) PushOut(rbB, -normal, depth * share);
                    string message = isNew ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    var toA = new Collision2D { gameObject = b.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
                    var toB = new Collision2D { gameObject = a.gameObject, contacts = new[] { new ContactPoint2D { normal = -normal } } };
                    foreach (var s in a.gameObject.GetComponents<MonoBehaviour>()) s.Send(message, toA);
                    foreach (var s in b.gameObject.GetComponents<MonoBehaviour>()) s.Send(message, toB);
                }
            touching = now;
        }

        static void PushOut(Rigidbody2D rb, Vector2 normal, float depth)
        {
            rb.transform.position += (Vector3)(normal * depth);
            var v = rb.velocity;
            if (normal.x != 0 && v.x * normal.x < 0) v.x = 0;
            if (normal.y != 0 && v.y * normal.y < 0) v.y = 0;
            rb.velocity = v;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            Collider2D best = null;
            float bestT = float.MaxValue;
            foreach (var c in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                Vector2 p = c.transform.position;
                float tMin = 0, tMax = distance;
                if (Slab(origin.x, d.x, p.x - c.size.x / 2, p.x + c.size.x / 2, ref tMin, ref tMax)
                    && Slab(origin.y, d.y, p.y - c.size.y / 2, p.y + c.size.y / 2, ref tMin, ref tMax) && tMin < bestT)
                {
                    bestT = tMin;
                    best = c;
                }
            }
            return new RaycastHit2D { collider = best };
        }

        static bool Slab(float origin, float dir, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(dir) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }
}
