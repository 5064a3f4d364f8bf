// Stand-in for UnityEngine's physics: colliders with world bounds (box, sphere, capsule, wheel),
// Physics.Raycast and OverlapSphere tested against those bounds on active objects, Rigidbody that
// keeps its settings and adds forces to its velocity, and Collision as the host delivers it.
// Nothing is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>The local box the shape fills, before the transform.</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 first = transform.TransformPoint(local.min);
                var b = new Bounds(first, Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3(
                        (i & 1) == 0 ? local.min.x : local.max.x,
                        (i & 2) == 0 ? local.min.y : local.max.y,
                        (i & 4) == 0 ? local.min.z : local.max.z)));
                return b;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * (2 * radius));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Bounds LocalBox
        {
            get
            {
                Vector3 size = Vector3.one * (2 * radius);
                size[direction] = Math.Max(height, 2 * radius);
                return new Bounds(center, size);
            }
        }
    }

    public class WheelCollider : Collider
    {
        public float rpm, steerAngle, radius = 0.5f, suspensionDistance = 0.1f;
        internal override Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one * (2 * radius));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public bool isKinematic, useGravity = true, freezeRotation;
        public RigidbodyConstraints constraints;
        internal override void OnCloned() => velocity = angularVelocity = Vector3.zero;

        /// <summary>
        /// AddForce and AddTorque change the velocity at once and also act on a kinematic body. In
        /// Unity, forces take effect at the next physics step and leave a kinematic body unmoved.
        /// Change spreads Force and Acceleration over a fixed 0.02 s step, so a Force of (50,0,0)
        /// on mass 1 adds (1,0,0) to velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = position - Vector3.up * upwardsModifier;
            Vector3 d = transform.position - from;
            float falloff = radius > 0 ? Mathf.Clamp01(1 - d.magnitude / radius) : 1;
            AddForce(d.normalized * force * falloff, mode);
        }
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return f / mass;
                case ForceMode.VelocityChange: return f;
                case ForceMode.Acceleration: return f * 0.02f;
                default: return f * 0.02f / mass;
            }
        }
    }

    public class HingeJoint : Component
    {
        public float breakForce = float.PositiveInfinity;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    /// <summary>A collision as the host delivers it through SendMessage("OnCollisionEnter", ...).</summary>
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        static Collider[] Active() =>
            EngineHost.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>()
                .Where(c => c.enabled).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Active())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float tmin = 0, tmax = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f) { miss = origin[i] < b.min[i] || origin[i] > b.max[i]; continue; }
                    float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (miss || tmin > best) continue;
                best = tmin;
                found = true;
                hit = new RaycastHit { collider = c, distance = tmin, point = origin + dir * tmin };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Active().Where(c => (c.bounds.ClosestPoint(position) - position).magnitude <= radius).ToArray();
    }
}
