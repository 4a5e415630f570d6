// Stand-in for the Unity engine (UnityEngine.Rigidbody): in each fixed step its velocity moves its object
// (unless kinematic). There is no gravity or collision response: nothing here pushes bodies apart.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
    }
}
