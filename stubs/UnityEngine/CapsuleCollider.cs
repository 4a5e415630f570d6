// Stand-in for the Unity engine (UnityEngine.CapsuleCollider): a capsule of a radius and height along an
// axis (direction 0 = x, 1 = y, 2 = z); its bounds are the box around it.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 LocalExtents
        {
            get
            {
                float h = Mathf.Max(height * 0.5f, radius);
                return new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius);
            }
        }
    }
}
