// Stand-in for the Unity engine (UnityEngine.SerializeField): marks a private field that Instantiate copies.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }
}
