// Stand-in for the Unity engine: colliders and ray and point queries. Boxes and spheres are tested
// through their object's world transform (position, rotation and scale); 2D boxes by point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Surface values of a collider; only bounciness changes how a body moves here.</summary>
    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;

        internal PhysicMaterial Copy()
        {
            return new PhysicMaterial { name = name + " (Instance)", bounciness = bounciness, dynamicFriction = dynamicFriction, staticFriction = staticFriction };
        }
    }

    /// <summary>What a ray hit.</summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
    }

    /// <summary>A 3D shape that rays hit and bodies bounce off. The base shape is hit by nothing.</summary>
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private PhysicMaterial m_SharedMaterial;
        private PhysicMaterial m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>A trigger is hit by rays but bodies pass through it.</summary>
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public PhysicMaterial sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_Material = null; }
        }

        /// <summary>This collider's own copy of its material, made on first use.</summary>
        public PhysicMaterial material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = m_SharedMaterial != null ? m_SharedMaterial.Copy() : new PhysicMaterial { name = "Default (Instance)" };
                    m_SharedMaterial = m_Material;
                }
                return m_Material;
            }
            set { m_SharedMaterial = value; m_Material = value; }
        }

        /// <summary>The world-space box around the collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool IsLive { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!IsLive || !Intersect(ray, out float distance) || distance > maxDistance) return false;
            hitInfo.m_Collider = this;
            hitInfo.m_Distance = distance;
            hitInfo.m_Point = ray.GetPoint(distance);
            return true;
        }

        /// <summary>The distance along the ray to the surface; a ray starting inside misses.</summary>
        internal virtual bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }

        /// <summary>The point of the surface (or inside) nearest to p, in world space.</summary>
        internal virtual Vector3 ClosestPoint(Vector3 p)
        {
            return transform.position;
        }

        /// <summary>The world box of a local box through the transform.</summary>
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(t.TransformPoint(center + corner));
            }
            return b;
        }
    }

    /// <summary>A box: centre and size in the object's local space; an added box first fits the object's renderer, as in Unity.</summary>
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        [SerializeField] private bool m_Fitted;

        public Vector3 center { get { Fit(); return m_Center; } set { Fit(); m_Center = value; } }
        public Vector3 size { get { Fit(); return m_Size; } set { Fit(); m_Size = value; } }

        public override Bounds bounds { get { Fit(); return WorldBounds(transform, m_Center, m_Size); } }

        private void Fit()
        {
            if (m_Fitted) return;
            m_Fitted = true;
            Renderer r = GetComponent<Renderer>();
            if (r == null) return;
            Bounds local = r.LocalBounds();
            m_Center = local.center;
            m_Size = local.size;
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            Fit();
            distance = 0f;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = m_Center - m_Size * 0.5f, hi = m_Center + m_Size * 0.5f;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1E-12f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return false;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMax < tMin || tMin < 0f) return false;
            distance = tMin;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Fit();
            Vector3 local = transform.InverseTransformPoint(p);
            Vector3 lo = m_Center - m_Size * 0.5f, hi = m_Center + m_Size * 0.5f;
            var clamped = new Vector3(Mathf.Clamp(local.x, lo.x, hi.x), Mathf.Clamp(local.y, lo.y, hi.y), Mathf.Clamp(local.z, lo.z, hi.z));
            return transform.TransformPoint(clamped);
        }
    }

    /// <summary>A sphere: centre and radius in local space, scaled by the largest axis of the object.</summary>
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private bool m_Fitted;

        /// <summary>The radius; an added sphere first fits the object's renderer, as in Unity.</summary>
        public float radius
        {
            get { FitToRenderer(); return m_Radius; }
            set { m_Fitted = true; m_Radius = value; }
        }

        private void FitToRenderer()
        {
            if (m_Fitted) return;
            m_Fitted = true;
            Renderer r = GetComponent<Renderer>();
            if (r == null) return;
            Vector3 size = r.LocalBounds().size;
            m_Radius = Math.Max(size.x, Math.Max(size.y, size.z)) * 0.5f;
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(m_Center); } }

        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }

        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 m = ray.origin - WorldCenter;
            float r = WorldRadius;
            float b = Vector3.Dot(m, ray.direction);
            float c = Vector3.Dot(m, m) - r * r;
            if (c <= 0f) return false;
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter;
            Vector3 d = p - c;
            float r = WorldRadius;
            return d.magnitude <= r ? p : c + d.normalized * r;
        }
    }

    /// <summary>Ray queries against the colliders of active objects.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static IEnumerable<Collider> LiveColliders()
        {
            return StandIn.Engine.AllObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.m_Components.OfType<Collider>()).Where(c => c.IsLive).ToArray();
        }

        /// <summary>Every collider on the ray within the distance and the layer mask, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }
    }

    /// <summary>A 2D shape tested by point. The base shape contains nothing.</summary>
    public class Collider2D : Behaviour
    {
        internal virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    /// <summary>A 2D box: offset and size in the object's local x-y plane.</summary>
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Offset = Vector2.zero;
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        internal override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            Vector2 lo = m_Offset - m_Size * 0.5f, hi = m_Offset + m_Size * 0.5f;
            return local.x >= lo.x && local.x <= hi.x && local.y >= lo.y && local.y <= hi.y;
        }
    }

    /// <summary>Point queries against the 2D colliders of active objects.</summary>
    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1)
        {
            return StandIn.Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)).ToArray();
        }
    }
}
