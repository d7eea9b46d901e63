// Stand-in for Unity's physics: box colliders and a ray cast against the enabled ones of active
// objects, nearest first. A box takes its object's world position and scale; turning is left out.
using System;

namespace UnityEngine
{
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
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
        [SerializeField]
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Distance along the ray to the box, or -1 when it misses or starts inside it, which Unity
        /// does not count as a hit.
        /// </summary>
        internal float Hit(Ray ray)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i] - c[i], d = ray.direction[i], half = Math.Abs(s[i]) / 2;
                if (Math.Abs(d) < 1e-6f)
                {
                    if (Math.Abs(o) > half)
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (-half - o) / d, t2 = (half - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near >= 0 && near <= far ? near : -1;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Component c in Engine.ActiveComponents())
            {
                BoxCollider box = c as BoxCollider;
                float d = box != null && box.enabled ? box.Hit(ray) : -1;
                if (d >= 0 && d < hitInfo.distance)
                {
                    hitInfo.collider = box;
                    hitInfo.distance = d;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
