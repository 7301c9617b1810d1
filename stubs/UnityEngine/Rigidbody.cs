// Stand-in for the Unity engine: rigid bodies as point masses. Each frame's fixed step applies
// gravity, forces and drag, moves the body, and bounces it off the colliders it meets (as a sphere:
// its SphereCollider, or the ball inside its collider's bounds), sending OnCollisionEnter and
// OnCollisionStay to the scripts of both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>A contact, as told to one of the two objects.</summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        internal GameObject m_GameObject;
        internal Vector3 m_RelativeVelocity;

        /// <summary>The other object.</summary>
        public GameObject gameObject { get { return m_GameObject; } }
    }

    /// <summary>A body that physics moves: mass, velocity, gravity and drag.</summary>
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        private Vector3 m_Velocity;
        private Vector3 m_PendingVelocityChange;
        private Vector3 m_PendingForce;
        /// <summary>
        /// Only Sleep sets this, so the stub never puts a resting body to sleep by itself, unlike
        /// Unity, which sleeps bodies whose motion stays below the sleep threshold.
        /// </summary>
        private bool m_Sleeping;
        private readonly HashSet<Collider> m_Touching = new HashSet<Collider>();

        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(value, 1E-07f); } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; m_Sleeping = false; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_PendingForce += force / m_Mass; break;
                case ForceMode.Acceleration: m_PendingForce += force; break;
                case ForceMode.Impulse: m_PendingVelocityChange += force / m_Mass; break;
                case ForceMode.VelocityChange: m_PendingVelocityChange += force; break;
            }
            m_Sleeping = false;
        }

        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = Vector3.zero;
            m_PendingForce = Vector3.zero;
            m_PendingVelocityChange = Vector3.zero;
        }

        public void WakeUp() { m_Sleeping = false; }

        /// <summary>The body's collider, and the radius of the sphere it collides as.</summary>
        private Collider Shape(out float radius)
        {
            Collider c = GetComponents<Collider>().FirstOrDefault(x => x.IsLive);
            radius = 0f;
            if (c is SphereCollider sphere)
            {
                radius = sphere.WorldRadius;
            }
            else if (c != null)
            {
                Vector3 e = c.bounds.extents;
                var sides = new[] { e.x, e.y, e.z }.Where(v => v > 0f).ToArray();
                radius = sides.Length > 0 ? sides.Min() : 0f;
            }
            return c;
        }

        private Vector3 ShapeCenter(Collider c)
        {
            if (c is SphereCollider sphere) return sphere.WorldCenter;
            return c != null ? c.bounds.center : transform.position;
        }

        private static float Bounciness(Collider c)
        {
            return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f;
        }

        /// <summary>Moves the body one step of dt seconds; returns the colliders it touches, or null when it rests.</summary>
        private HashSet<Collider> Step(float dt, Collider[] colliders)
        {
            if (m_IsKinematic || m_Sleeping)
            {
                m_PendingForce = Vector3.zero;
                m_PendingVelocityChange = Vector3.zero;
                return null;
            }
            var touching = new HashSet<Collider>();
            if (m_UseGravity) m_Velocity += Physics.gravity * dt;
            m_Velocity += m_PendingForce * dt + m_PendingVelocityChange;
            m_PendingForce = Vector3.zero;
            m_PendingVelocityChange = Vector3.zero;
            m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);

            Collider own = Shape(out float radius);
            float travel = m_Velocity.magnitude * dt;
            int steps = Mathf.Clamp(Mathf.CeilToInt(travel / Math.Max(radius * 0.5f, 1E-03f)), 1, 32);
            float h = dt / steps;
            for (int i = 0; i < steps; i++)
            {
                transform.position += m_Velocity * h;
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == gameObject || other.transform.IsChildOf(transform)) continue;
                    Vector3 center = ShapeCenter(own);
                    Vector3 nearest = other.ClosestPoint(center);
                    Vector3 away = center - nearest;
                    float gap = away.magnitude;
                    if (gap > radius * 1.01f + 1E-04f) continue;
                    touching.Add(other);
                    Vector3 normal = gap > 1E-06f ? away / gap : OutOf(other, center);
                    transform.position += normal * (radius - gap);
                    float into = Vector3.Dot(m_Velocity, normal);
                    if (into < 0f)
                    {
                        float e = (Bounciness(other) + (own != null ? Bounciness(own) : 0f)) * 0.5f;
                        // Only the velocity along the contact normal changes: no friction is
                        // applied, unlike Unity, where the colliders' friction also slows sliding
                        // contact.
                        m_Velocity -= normal * ((1f + e) * into);
                    }
                }
            }
            return touching;
        }

        /// <summary>For a centre inside a collider: the direction out through the nearest face of its bounds.</summary>
        private static Vector3 OutOf(Collider other, Vector3 center)
        {
            Bounds b = other.bounds;
            Vector3 lo = center - b.min, hi = b.max - center;
            float best = float.PositiveInfinity;
            Vector3 normal = Vector3.up;
            for (int axis = 0; axis < 3; axis++)
            {
                if (b.size[axis] <= 0f) continue;
                if (lo[axis] < best) { best = lo[axis]; normal = Vector3.zero; normal[axis] = -1f; }
                if (hi[axis] < best) { best = hi[axis]; normal = Vector3.zero; normal[axis] = 1f; }
            }
            return normal;
        }

        /// <summary>The fixed step of every body on an active object, then the collision messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            Rigidbody[] bodies = StandIn.Engine.AllObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.m_Components.OfType<Rigidbody>()).Where(b => !b.m_Destroyed).ToArray();
            if (bodies.Length == 0) return;
            // Triggers and any collider that is not a box or sphere are left out of the step, so
            // no trigger messages are sent and other collider shapes are passed through, unlike
            // Unity, which collides them and sends OnTriggerEnter and the like.
            Collider[] colliders = Physics.LiveColliders().Where(c => !c.isTrigger && (c is BoxCollider || c is SphereCollider)).ToArray();
            var messages = new List<(GameObject to, string message, Collision collision)>();
            foreach (Rigidbody body in bodies)
            {
                HashSet<Collider> touching = body.Step(dt, colliders);
                if (touching == null) continue;
                Collider own = body.Shape(out _);
                foreach (Collider other in touching)
                {
                    // A contact that ends sends no message here, unlike Unity, which sends
                    // OnCollisionExit.
                    string message = body.m_Touching.Contains(other) ? "OnCollisionStay" : "OnCollisionEnter";
                    Rigidbody otherBody = other.GetComponent<Rigidbody>();
                    Vector3 relative = body.m_Velocity - (otherBody != null ? otherBody.m_Velocity : Vector3.zero);
                    messages.Add((body.gameObject, message, new Collision { m_GameObject = other.gameObject, m_Collider = other, m_Rigidbody = otherBody, m_RelativeVelocity = relative }));
                    // A moving body tells itself of its own contacts; others hear it from this one.
                    if (otherBody == null || otherBody.m_IsKinematic)
                    {
                        messages.Add((other.gameObject, message, new Collision { m_GameObject = body.gameObject, m_Collider = own, m_Rigidbody = body, m_RelativeVelocity = -relative }));
                    }
                }
                body.m_Touching.Clear();
                body.m_Touching.UnionWith(touching);
            }
            foreach (var m in messages)
            {
                if (m.to == null) continue;
                foreach (MonoBehaviour mb in m.to.GetComponents<MonoBehaviour>())
                {
                    if (mb.m_Awoken && StandIn.Engine.HasMethod(mb, m.message)) StandIn.Engine.Invoke(mb, m.message, m.collision);
                }
            }
        }
    }
}
