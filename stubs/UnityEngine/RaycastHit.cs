// Stand-in for the Unity engine (UnityEngine.RaycastHit): where a ray met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }
}
