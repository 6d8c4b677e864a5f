// Stand-in for Unity's 2D physics, plain: a dynamic Rigidbody2D falls with gravity and moves by its
// velocity, stopping at the surface of solid colliders without a body (with OnCollisionEnter2D /
// Stay / Exit and the contact normal); a kinematic body moves by its velocity; box and circle
// colliders raise OnTriggerEnter2D / Stay / Exit where one is a trigger and one side has a body;
// OverlapBoxAll / OverlapCircleAll; IgnoreLayerCollision. No friction, joints, rotation or
// body-against-body response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class PhysicsMaterial2D : Object
    {
        /// <summary>
        /// Bounciness is kept but the simulation never reads it, so a body stops dead at a solid,
        /// where Unity would make it rebound.
        /// </summary>
        public float bounciness { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        /// <summary>
        /// Drag is never read, so velocity does not decay, while in Unity linear drag slows the
        /// body every physics step.
        /// </summary>
        public float drag { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool freezeRotation { get; set; }

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        /// <summary>
        /// Velocity changes at once, by force / mass × fixedDeltaTime for Force. For example, force
        /// (0, 10) on mass 2 with a 0.02 step adds (0, 0.1). Unity gathers forces and applies them
        /// at the next physics step, so its velocity reads unchanged until then.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;

        /// <summary>
        /// The body here is empty, so the body keeps moving; in Unity, Sleep stops simulating the
        /// body until something wakes it.
        /// </summary>
        public void Sleep() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.TransformPoint(offset);

        internal virtual Vector2 Extents => Vector2.zero;

        public Bounds bounds => new Bounds(Center, Extents * 2);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 Extents
        {
            // Extents come from scale only and ignore rotation, so every shape stays axis-aligned,
            // while Unity turns 2D colliders with the transform's z rotation.
            get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

        internal override Vector2 Extents => new Vector2(WorldRadius, WorldRadius);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        internal ContactPoint2D[] m_Contacts;

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts => m_Contacts;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public static class Physics2D
    {
        /// <summary>The project's layer names by index; the host sets the game's own layers.</summary>
        public static string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        private static HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider2D, Collider2D)> s_Triggers = new HashSet<(Collider2D, Collider2D)>();
        private static Dictionary<(Collider2D, Collider2D), Vector2> s_Contacts = new Dictionary<(Collider2D, Collider2D), Vector2>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            (int, int) key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_IgnoredLayers.Add(key); else s_IgnoredLayers.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) =>
            s_IgnoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        #region Queries

        /// <summary>
        /// The angle is ignored, so the box is never rotated as it is in Unity. The default mask -1
        /// also finds colliders on the Ignore Raycast layer, which Unity's default,
        /// Physics2D.DefaultRaycastLayers, leaves out.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => OverlapBoxAll(point, size, angle, -1);

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Colliders().Where(c => InMask(c, layerMask) && Overlaps(c, point, size / 2, 0)).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, -1);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => InMask(c, layerMask) && Overlaps(c, point, Vector2.zero, radius)).ToArray();

        private static bool InMask(Collider2D c, int layerMask) =>
            (layerMask & (1 << c.gameObject.layer)) != 0;

        private static IEnumerable<Collider2D> Colliders() =>
            Engine.FindObjects(typeof(Collider2D), false).Cast<Collider2D>().Where(c => c.enabled).ToList();

        #endregion

        #region Shapes

        /// <summary>Whether a collider overlaps a box (half extents) or a circle (radius) at a point.</summary>
        internal static bool Overlaps(Collider2D c, Vector2 point, Vector2 halfExtents, float radius)
        {
            Vector2 center = c.Center;
            if (c is CircleCollider2D circle)
            {
                float r = circle.WorldRadius;
                if (radius > 0) return (center - point).sqrMagnitude <= (r + radius) * (r + radius);
                return BoxCircle(point, halfExtents, center, r);
            }
            Vector2 e = c.Extents;
            if (radius > 0) return BoxCircle(center, e, point, radius);
            return Mathf.Abs(center.x - point.x) <= e.x + halfExtents.x && Mathf.Abs(center.y - point.y) <= e.y + halfExtents.y;
        }

        internal static bool Overlaps(Collider2D a, Collider2D b) =>
            b is CircleCollider2D circle ? Overlaps(a, b.Center, Vector2.zero, circle.WorldRadius) : Overlaps(a, b.Center, b.Extents, 0);

        private static bool BoxCircle(Vector2 boxCenter, Vector2 e, Vector2 circleCenter, float r)
        {
            float dx = Mathf.Max(Mathf.Abs(circleCenter.x - boxCenter.x) - e.x, 0);
            float dy = Mathf.Max(Mathf.Abs(circleCenter.y - boxCenter.y) - e.y, 0);
            return dx * dx + dy * dy <= r * r;
        }

        private static bool Collides(Collider2D a, Collider2D b) =>
            a != b && !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);

        #endregion

        #region Simulation

        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Colliders().ToList();
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            var contacts = new Dictionary<(Collider2D, Collider2D), Vector2>();

            foreach (Rigidbody2D body in Engine.FindObjects(typeof(Rigidbody2D), false).Cast<Rigidbody2D>().ToList())
            {
                if (!body.simulated || body.bodyType == RigidbodyType2D.Static || !Object.IsAlive(body)) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                    body.velocity += gravity * body.gravityScale * dt;
                Vector2 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                List<Collider2D> own = body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToList();
                bool solid = body.bodyType == RigidbodyType2D.Dynamic && own.Count > 0;
                for (int axis = 0; axis < 2; axis++)
                {
                    float delta = v[axis] * dt;
                    if (delta == 0 && !solid) continue;
                    Vector3 p = body.transform.position;
                    p[axis] += delta;
                    body.transform.position = p;
                    if (!solid) continue;
                    foreach (Collider2D mine in own)
                        foreach (Collider2D other in solids)
                        {
                            if (!Collides(mine, other)) continue;
                            float push = Penetration(mine, other, axis, delta);
                            if (float.IsNaN(push)) continue;
                            Vector3 q = body.transform.position;
                            q[axis] += push;
                            body.transform.position = q;
                            Vector2 normal = Vector2.zero;
                            normal[axis] = push != 0 ? Mathf.Sign(push) : -Mathf.Sign(delta);
                            if (Mathf.Sign(v[axis]) == -normal[axis] || v[axis] == 0)
                            {
                                Vector2 bv = body.velocity; bv[axis] = 0; body.velocity = bv;
                            }
                            contacts[(mine, other)] = normal;
                        }
                }
            }

            Dictionary<(Collider2D, Collider2D), Vector2> previous = s_Contacts;
            s_Contacts = contacts;
            foreach (KeyValuePair<(Collider2D, Collider2D), Vector2> c in contacts)
                SendCollision(c.Key.Item1, c.Key.Item2, c.Value, previous.ContainsKey(c.Key) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            foreach (KeyValuePair<(Collider2D, Collider2D), Vector2> c in previous)
                if (!contacts.ContainsKey(c.Key) && Object.IsAlive(c.Key.Item1) && Object.IsAlive(c.Key.Item2))
                    SendCollision(c.Key.Item1, c.Key.Item2, c.Value, "OnCollisionExit2D");

            var triggers = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !Collides(a, b)) continue;
                    if ((ra != null && !ra.simulated) || (rb != null && !rb.simulated)) continue;
                    if (Overlaps(a, b)) triggers.Add((a, b));
                }
            HashSet<(Collider2D, Collider2D)> before = s_Triggers;
            s_Triggers = triggers;
            foreach ((Collider2D a, Collider2D b) in triggers.ToList())
                SendTrigger(a, b, before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach ((Collider2D a, Collider2D b) in before.ToList())
                if (!triggers.Contains((a, b))) SendTrigger(a, b, "OnTriggerExit2D");
        }

        /// <summary>How far to move a collider back along an axis out of a solid one; NaN when they do not touch.</summary>
        private static float Penetration(Collider2D mine, Collider2D other, int axis, float delta)
        {
            Vector2 a = mine.Center, b = other.Center;
            Vector2 ea = mine.Extents, eb = other.Extents;
            float ox = ea.x + eb.x - Mathf.Abs(a.x - b.x), oy = ea.y + eb.y - Mathf.Abs(a.y - b.y);
            if (ox < -1e-4f || oy < -1e-4f) return float.NaN;
            float overlap = axis == 0 ? ox : oy, cross = axis == 0 ? oy : ox;
            if (cross <= 1e-3f) return float.NaN;
            if (mine is CircleCollider2D || other is CircleCollider2D)
                if (!Overlaps(mine, other)) return float.NaN;
            float dir = a[axis] >= b[axis] ? 1 : -1;
            if (delta != 0 && Mathf.Sign(delta) == dir) return float.NaN;
            return overlap > 0 ? overlap * dir : 0;
        }

        private static void SendCollision(Collider2D mine, Collider2D other, Vector2 normal, string message)
        {
            if (!Object.IsAlive(mine) || !Object.IsAlive(other)) return;
            Vector2 point = mine.Center - Vector2.Scale(normal, mine.Extents);
            var forMine = new Collision2D
            {
                collider = other, otherCollider = mine, relativeVelocity = mine.attachedRigidbody != null ? mine.attachedRigidbody.velocity : Vector2.zero,
                m_Contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = mine } }
            };
            var forOther = new Collision2D
            {
                collider = mine, otherCollider = other, relativeVelocity = forMine.relativeVelocity,
                m_Contacts = new[] { new ContactPoint2D { point = point, normal = -normal, collider = mine, otherCollider = other } }
            };
            Deliver(mine, message, forMine);
            Deliver(other, message, forOther);
        }

        private static void SendTrigger(Collider2D a, Collider2D b, string message)
        {
            if (!Object.IsAlive(a) || !Object.IsAlive(b)) return;
            Deliver(a, message, b);
            if (Object.IsAlive(a) && Object.IsAlive(b)) Deliver(b, message, a);
        }

        /// <summary>Sends a physics message to the collider's object and to its body's object, disabled scripts included.</summary>
        private static void Deliver(Collider2D c, string message, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                if (Object.IsAlive(g) && g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                        if (Object.IsAlive(mb)) Engine.InvokeMessage(mb, message, arg);
        }

        #endregion
    }
}
