// Stand-in of the Unity engine (not Unity): colliders by their world bounds, Raycast and
// OverlapSphere, Rigidbody integration each step, NavMeshAgent and CharacterController. No contact
// detection: the host sends OnTriggerEnter/Stay/Exit and OnCollisionEnter itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        internal bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return go.GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        /// <summary>The world box around the collider's local box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 e = LocalSize / 2, min = Vector3.one * float.MaxValue, max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 LocalSize { get { return size; } } }
    public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } } }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        internal override Vector3 LocalSize { get { var s = Vector3.one * radius * 2; if (direction == 0) s.x = height; else if (direction == 1) s.y = height; else s.z = height; return s; } }
    }
    /// <summary>
    /// MeshCollider keeps Collider's unit box, so its bounds, raycasts and overlaps use a one-unit
    /// cube scaled by the transform, unlike Unity, which uses the mesh's own extent.
    /// </summary>
    public class MeshCollider : Collider { public bool convex; }
    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }
        /// <summary>
        /// Move adds the motion to the position with no collision or sliding and returns nothing,
        /// unlike Unity, which stops the controller at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    /// <summary>What the host hands to OnCollisionEnter: the other collider and its object.</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Engine.SceneObjects().Where(g => g.live && ((1 << g.layer) & layerMask) != 0).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        /// <summary>The nearest collider whose world bounds the ray enters (a ray starting inside one does not hit it).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            var d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                // Every collider is hit at its world box, so a sphere, a capsule or a rotated box
                // can be hit where Unity, which tests the real shape, would miss.
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                float tmin = 0, tmax = maxDistance; int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, dir = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (Mathf.Abs(dir) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Mathf.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || axis < 0 || tmin >= hitInfo.distance) continue;
                var n = Vector3.zero;
                float sign = -(axis == 0 ? Mathf.Sign(d.x) : axis == 1 ? Mathf.Sign(d.y) : Mathf.Sign(d.z));
                if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
                hitInfo = new RaycastHit { point = origin + d * tmin, normal = n, distance = tmin, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1;

        /// <summary>
        /// Sets the pose at once, whereas Unity applies MovePosition and MoveRotation during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force) velocity += force * (Engine.dt / mass);
            else if (mode == ForceMode.Acceleration) velocity += force * Engine.dt;
            else if (mode == ForceMode.Impulse) velocity += force / mass;
            else velocity += force;
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0, ForceMode.Force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
        /// <summary>Pushes away from the centre (moved down by upwardsModifier), falling off to nothing at the radius; radius 0 pushes fully.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var p = transform.position;
            float dist = Vector3.Distance(p, explosionPosition);
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            var dir = (p - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * explosionForce * falloff, mode);
        }
        /// <summary>
        /// Only gravity and velocity are applied: angularVelocity never turns the body, drag is
        /// ignored and nothing collides, unlike a Unity Rigidbody.
        /// </summary>
        internal override void Tick(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    /// <summary>Walks straight to its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8, angularSpeed = 120;
        public bool isStopped;
        public Vector3 destination, velocity;
        bool hasPath;
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; } }
        /// <summary>
        /// Moves in a straight line at full speed from the first step and ignores acceleration,
        /// angularSpeed and any navmesh, unlike Unity, whose agent follows a computed path and
        /// speeds up gradually.
        /// </summary>
        internal override void Tick(float dt)
        {
            velocity = Vector3.zero;
            if (isStopped || !hasPath || remainingDistance <= 0) return;
            var to = destination - transform.position;
            var step = Mathf.Min(speed * dt, to.magnitude);
            velocity = to.normalized * speed;
            transform.position += to.normalized * step;
            to.y = 0;
            if (to != Vector3.zero) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
