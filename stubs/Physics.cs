// Stand-in for Unity's physics and camera, kept plain: box colliders (rotation ignored) with the
// trigger pass in Engine.cs, Physics.Raycast, a Rigidbody without gravity, and a pinhole Camera.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        internal abstract void GetBox(out Vector3 center, out Vector3 half);

        internal bool Overlaps(Collider other)
        {
            GetBox(out var a, out var ha);
            other.GetBox(out var b, out var hb);
            return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y && Math.Abs(a.z - b.z) < ha.z + hb.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBox(out Vector3 worldCenter, out Vector3 half)
        {
            var scale = transform.lossyScale;
            worldCenter = transform.position + Vector3.Scale(scale, center);
            var extent = Vector3.Scale(scale, size) * 0.5f;
            half = new Vector3(Math.Abs(extent.x), Math.Abs(extent.y), Math.Abs(extent.z));
        }
    }

    public enum ForceMode { Force }

    public enum CollisionDetectionMode { Discrete, Continuous }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public Vector3 centerOfMass;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>
        /// Changes velocity at once by force × Time.deltaTime / mass, whereas Unity applies
        /// ForceMode.Force during the next physics step over fixedDeltaTime. For example, a force
        /// of (10,0,0) with mass 2 and deltaTime 0.1 adds (0.5,0,0) immediately.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.deltaTime / mass;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider box in the mask along the ray, boxes holding the
        /// origin left out.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (var collider in Engine.Live<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                collider.GetBox(out var c, out var h);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(c, axis) - Get(h, axis), hi = Get(c, axis) + Get(h, axis);
                    inside &= o > lo && o < hi;
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || near < 0 || near > maxDistance) continue;
                maxDistance = near;
                hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * near, distance = near };
            }
            return hitInfo.collider != null;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int cullingMask = -1;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * tan * aspect, (position.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / l.z / (tan * aspect) + 1) / 2 * Screen.width, (l.y / l.z / tan + 1) / 2 * Screen.height, l.z);
        }
    }
}
