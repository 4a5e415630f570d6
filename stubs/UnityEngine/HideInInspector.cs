// Stand-in for the Unity engine (UnityEngine.HideInInspector): an editor mark on a field; nothing here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }
}
