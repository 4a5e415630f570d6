// Stand-in for the Unity engine (UnityEngine.SphereCollider): a sphere of a radius; its bounds are the box around it.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalExtents
        {
            get { return new Vector3(radius, radius, radius); }
        }
    }
}
