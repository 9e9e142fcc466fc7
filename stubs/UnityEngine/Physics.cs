// Stand-in for the Unity engine (no part of the game): colliders, rays, rigid bodies, the
// character controller and cameras. Contacts are not computed: the host sends them.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal virtual bool Hit(Ray ray, out float distance) => bounds.IntersectRay(ray, out distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = m.MultiplyPoint3x4(corner);
                    min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                    max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // The box in its own transform: the ray is taken into local space, where the box is axis-aligned.
        internal override bool Hit(Ray ray, out float distance)
        {
            Matrix4x4 inv = transform.worldToLocalMatrix;
            Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
            Ray local = new Ray { origin = o };
            float len = d.magnitude;
            local.direction = d;
            bool hit = new Bounds(center, size).IntersectRay(local, out float t);
            distance = len > 1e-9f ? t / len : t;
            return hit;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        /// <summary>
        /// Raycast tests this collider as its box of bounds, not as a sphere as Unity does, so a
        /// ray can hit near a corner of that box outside the sphere.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2 * WorldRadius);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(2 * radius * Math.Abs(s.x), height * Math.Abs(s.y), 2 * radius * Math.Abs(s.z)));
            }
        }
    }

    /// <summary>
    /// Nothing here holds a mesh: a ray meets this collider as the box of its transform's position
    /// and scale, where Unity tests the mesh itself.
    /// </summary>
    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class Collision
    {
        public Collision(GameObject gameObject, Collider collider) { this.gameObject = gameObject; this.collider = collider; }
        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity);

        // The nearest enabled collider of an active scene object that the ray meets.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            Ray ray = new Ray(origin, direction);
            hit = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && c.Hit(ray, out float d) && d <= best)
                    {
                        best = d;
                        found = true;
                        hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                    }
            }
            return found;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing moves the body by this velocity in this stub, and isKinematic changes nothing,
        /// unlike Unity's physics step.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        /// <summary>
        /// This stub moves by the full motion with no collision, step or slope handling and always
        /// returns None, unlike Unity, which stops at colliders and reports the contacts.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Camera c in go.GetComponents<Camera>())
                            if (c.enabled) return c;
                return null;
            }
        }

        float aspect => (float)Screen.width / Screen.height;
        float tanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            Transform t = transform;
            if (orthographic)
                return new Ray(t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize) + t.forward * nearClipPlane, t.forward);
            Vector3 dir = t.rotation * new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float nx, ny;
            if (orthographic)
            {
                nx = l.x / (orthographicSize * aspect);
                ny = l.y / orthographicSize;
            }
            else
            {
                float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
                nx = l.x / (z * tanHalf * aspect);
                ny = l.y / (z * tanHalf);
            }
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, l.z);
        }
    }
}
