// Stand-in for the Unity engine (UnityEngine.ScriptableObject): the base of data objects.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
