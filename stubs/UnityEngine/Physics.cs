// Stand-in for the Unity engine's physics (not served here): colliders are boxes along the world
// axes. Each frame, bodies with gravity fall until they rest on a solid box, bodies are pushed out
// of the solid boxes they overlap along the shortest way, trigger overlaps send
// OnTriggerEnter/OnTriggerExit and solid contacts send OnCollisionStay; rays and sphere casts test
// the same boxes. No other force moves a body.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Here velocity is changed only by Fall and PushOut, and it moves a body only inside Fall,
        /// so a body that does not fall does not move; in Unity every non-kinematic body moves by
        /// its velocity on each physics step.
        /// </summary>
        public Vector3 velocity, angularVelocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box stays aligned with the world axes whatever the transform's rotation; in Unity a
        /// BoxCollider turns with its transform.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 normal, point;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => PlayerLoop.sceneObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        // Solid boxes touch within the contact offset, as Unity's contacts do.
        const float ContactOffset = 0.02f;
        // The gap a body is left at when lifted or pushed out of a solid box.
        const float RestGap = 0.01f;

        static bool Overlap(Bounds a, Bounds b, float margin = 0) =>
            a.min.x - margin <= b.max.x && b.min.x <= a.max.x + margin && a.min.y - margin <= b.max.y && b.min.y <= a.max.y + margin
            && a.min.z - margin <= b.max.z && b.min.z <= a.max.z + margin;

        static void Message(Collider to, string message, object arg)
        {
            var targets = new List<GameObject> { to.gameObject };
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy && !b.destroyed) PlayerLoop.Send(b, message, arg);
        }

        static void Fall(List<Collider> colliders)
        {
            foreach (var own in colliders)
            {
                var body = own.attachedRigidbody;
                if (own.isTrigger || body == null || body.gameObject != own.gameObject || !body.useGravity || body.isKinematic
                    || ((int)body.constraints & 4) != 0) continue;
                // Gravity is applied once per rendered frame using Time.deltaTime; Unity steps
                // physics at its fixed timestep.
                body.velocity += Vector3.down * 9.81f * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
                foreach (var c in colliders)
                {
                    Bounds b = own.bounds;
                    float lift = c.bounds.max.y - b.min.y;
                    if (c != own && !c.isTrigger && c.attachedRigidbody != body && Overlap(b, c.bounds) && lift < b.size.y / 2)
                    {
                        body.transform.position += Vector3.up * (lift + RestGap);
                        body.velocity = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Moves each body's solid box out of the solid boxes it overlaps, along the axis that needs the
        /// least travel and is not frozen, to the rest gap. Two bodies share the travel.
        /// </summary>
        static void PushOut(List<Collider> colliders)
        {
            foreach (var own in colliders)
            {
                var body = own.attachedRigidbody;
                if (own.isTrigger || body == null || body.gameObject != own.gameObject || body.isKinematic) continue;
                foreach (var c in colliders)
                {
                    if (c == own || c.isTrigger || c.attachedRigidbody == body) continue;
                    Bounds a = own.bounds, b = c.bounds;
                    float[] aMin = { a.min.x, a.min.y, a.min.z }, aMax = { a.max.x, a.max.y, a.max.z };
                    float[] bMin = { b.min.x, b.min.y, b.min.z }, bMax = { b.max.x, b.max.y, b.max.z };
                    float best = float.PositiveInfinity;
                    Vector3 push = Vector3.zero;
                    bool overlap = true;
                    for (int axis = 0; axis < 3 && overlap; axis++)
                    {
                        float up = bMax[axis] - aMin[axis], down = aMax[axis] - bMin[axis];
                        overlap = up > 0 && down > 0;
                        if (!overlap || ((int)body.constraints & (2 << axis)) != 0) continue;
                        float travel = System.Math.Min(up, down);
                        if (travel >= best) continue;
                        best = travel;
                        Vector3 unit = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0);
                        push = unit * (up < down ? up + RestGap : -down - RestGap);
                    }
                    if (!overlap || push == Vector3.zero) continue;
                    var other = c.attachedRigidbody;
                    body.transform.position += other != null && !other.isKinematic ? push * 0.5f : push;
                    Vector3 normal = push.normalized;
                    if (Vector3.Dot(body.velocity, normal) < 0) body.velocity -= normal * Vector3.Dot(body.velocity, normal);
                }
            }
        }

        internal static void Step()
        {
            var colliders = Colliders();
            Fall(colliders);
            PushOut(colliders);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra != null && ra == rb || !Overlap(a.bounds, b.bounds, a.isTrigger || b.isTrigger ? 0 : ContactOffset)) continue;
                    // Triggers send only OnTriggerEnter and OnTriggerExit, with no OnTriggerStay.
                    // Solid contacts send only OnCollisionStay, starting on the first frame of
                    // contact. Unity also sends OnTriggerStay, and OnCollisionEnter and
                    // OnCollisionExit when a contact begins and ends.
                    if (a.isTrigger || b.isTrigger)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b))) { Message(a, "OnTriggerEnter", b); Message(b, "OnTriggerEnter", a); }
                    }
                    else
                    {
                        Message(a, "OnCollisionStay", new Collision { collider = b });
                        Message(b, "OnCollisionStay", new Collision { collider = a });
                    }
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                { Message(a, "OnTriggerExit", b); Message(b, "OnTriggerExit", a); }
            touching = now;
        }

        internal static void Reset() => touching.Clear();

        /// <summary>Distance along the ray to the box grown by radius, or -1; a ray starting inside gives 0.</summary>
        static float Cast(Ray ray, Bounds box, float radius, out Vector3 normal)
        {
            Vector3 min = box.min - Vector3.one * radius, max = box.max + Vector3.one * radius;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            normal = Vector3.zero;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (System.Math.Abs(d[axis]) < 1e-8f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return -1;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > near)
                {
                    near = t1;
                    normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                }
                far = System.Math.Min(far, t2);
            }
            if (near > far || far < 0) return -1;
            return System.Math.Max(near, 0);
        }

        static IEnumerable<RaycastHit> Hits(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && triggers == QueryTriggerInteraction.Ignore) continue;
                float t = Cast(ray, c.bounds, radius, out var normal);
                if (t < 0 || t > maxDistance) continue;
                yield return new RaycastHit { collider = c, distance = t, normal = t == 0 ? -ray.direction : normal, point = ray.origin + ray.direction * t };
            }
        }

        static bool Nearest(IEnumerable<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction triggers = QueryTriggerInteraction.UseGlobal) =>
            Nearest(Hits(ray, 0, maxDistance, layerMask, triggers).Where(h => h.distance > 0), out hitInfo);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Nearest(Hits(ray, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).Where(h => h.distance > 0), out hitInfo);

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
            Hits(new Ray(origin, direction), radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).ToArray();
    }
}
