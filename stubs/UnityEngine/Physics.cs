// Stand-in for Unity's physics queries: Bounds, Ray, RaycastHit, Collider (a box around its
// transform) and Physics.Raycast (nearest active collider on the layer mask within the distance).
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            center = (min + max) * 0.5f;
            size = max - min;
        }

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
                new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public override string ToString()
        {
            return "Center: " + center + ", Extents: " + extents;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            // The box uses size as given and ignores the transform's scale and rotation, whereas
            // Unity's collider bounds follow both.
            get { return new Bounds(transform.position, size); }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                // Only the first live Collider on each object is tested, whereas Unity tests every
                // collider.
                Collider collider = go.GetComponent<Collider>();
                if (collider == null || !collider.enabled)
                {
                    continue;
                }
                float distance;
                if (Intersect(collider.bounds, origin, dir, out distance) && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + dir * distance;
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Intersect(Bounds box, Vector3 origin, Vector3 dir, out float distance)
        {
            // Because near starts at 0, a ray that begins inside a box hits it at distance 0,
            // whereas Unity's Raycast does not detect colliders the ray starts inside.
            float near = 0f;
            float far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { box.min.x, box.min.y, box.min.z };
            float[] hi = { box.max.x, box.max.y, box.max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            distance = near;
            return true;
        }
    }
}
