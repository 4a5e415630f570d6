// Stand-in for the Unity engine (UnityEngine.BoxCollider): a box of a size around its center.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }
}
