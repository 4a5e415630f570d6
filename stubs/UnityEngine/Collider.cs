// Stand-in for the Unity engine (UnityEngine.Collider): a shape with world bounds (an axis-aligned box
// around it). In the fixed step, overlapping bounds of two colliders, one of them a trigger and one of
// them with a Rigidbody (on it or a parent), send OnTriggerEnter/OnTriggerStay/OnTriggerExit to both
// objects' scripts (Physics). Queries (OverlapSphere, Raycast) test the bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        /// <summary>The shape's local box: half its size on each axis.</summary>
        internal virtual Vector3 LocalExtents
        {
            get { return Vector3.zero; }
        }

        /// <summary>The world box around the shape (its local box's corners carried into the world).</summary>
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 e = LocalExtents;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
                max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
            }
        }

        /// <summary>Taking part in physics: alive, enabled, on an active scene object.</summary>
        internal bool Live
        {
            get { return !mDestroyed && enabled && gameObject.Live && gameObject.activeInHierarchy; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 min, max;
            WorldBounds(out min, out max);
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }
    }
}
