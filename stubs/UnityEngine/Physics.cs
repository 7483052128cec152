// Stand-in for Unity's engine (UnityEngine): Camera (orthographic, fixed screen), Ray, Physics.Raycast, colliders.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        // Distance along the ray at which it meets the collider, or -1.
        internal virtual float Hit(Ray ray) { return -1; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Passes when the ray, at the depth of the box centre, lies within the box in x and y (rotation ignored).
        internal override float Hit(Ray ray)
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
            float t = ray.direction.z != 0 ? (c.z - ray.origin.z) / ray.direction.z : 0;
            if (t < 0) return -1;
            Vector3 p = ray.GetPoint(t);
            bool inside = Mathf.Abs(p.x - c.x) <= size.x / 2 * Mathf.Abs(s.x) && Mathf.Abs(p.y - c.y) <= size.y / 2 * Mathf.Abs(s.y);
            return inside ? t : -1;
        }
    }

    public static class Physics
    {
        // Nearest enabled collider of an object active in hierarchy; on a tie the later one in hierarchy order wins.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // Every collider the ray meets, in the order Raycast prefers them.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new System.Collections.Generic.List<RaycastHit>();
            foreach (var go in Engine.HierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled || col.destroyed) continue;
                    float t = col.Hit(ray);
                    if (t >= 0) hits.Insert(0, new RaycastHit { collider = col, distance = t });
                }
            }
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(hits, h => h.distance));
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        const float W = Engine.ScreenWidth, H = Engine.ScreenHeight;

        public Ray ScreenPointToRay(Vector3 p)
        {
            float k = orthographicSize / (H / 2);
            return new Ray(transform.position + new Vector3((p.x - W / 2) * k, (p.y - H / 2) * k, 0), Vector3.forward);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float k = (H / 2) / orthographicSize;
            return new Vector3((w.x - c.x) * k + W / 2, (w.y - c.y) * k + H / 2, w.z - c.z);
        }
        internal bool Sees(Vector3 w)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(w.x - c.x) <= orthographicSize * W / H && Mathf.Abs(w.y - c.y) <= orthographicSize;
        }
    }
}
