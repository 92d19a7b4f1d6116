// Stand-in for UnityEngine.Physics: no physics world runs here; a ray or line hits the nearest enabled box
// collider of an active object on a layer of the mask (boxes are axis-aligned: the object's position and
// scale place them, its rotation is not applied). The scenes' colliders are art; a loaded scene's blank
// placeholder ground is such a box.
namespace UnityEngine
{
    public class Physics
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
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                float distance;
                if (HitBox(box, origin, dir, out distance) && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = box, point = origin + dir * distance };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
        }

        /// <summary>Where the ray enters the box (slab test): its distance from the origin, 0 when it starts inside.</summary>
        private static bool HitBox(BoxCollider box, Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 scale = box.transform.lossyScale;
            Vector3 center = box.transform.position + Vector3.Scale(box.center, scale);
            Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
            float[] o3 = { origin.x, origin.y, origin.z }, d3 = { dir.x, dir.y, dir.z };
            float[] c3 = { center.x, center.y, center.z }, h3 = { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) };
            float enter = 0f, exit = float.MaxValue;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = o3[i], d = d3[i], min = c3[i] - h3[i], max = c3[i] + h3[i];
                if (Mathf.Abs(d) < 1e-6f)
                {
                    if (o < min || o > max)
                        return false;
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                if (enter > exit)
                    return false;
            }
            distance = enter;
            return true;
        }
    }
}
