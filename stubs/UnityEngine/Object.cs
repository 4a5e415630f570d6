// Stand-in for the Unity engine (UnityEngine.Object): the base of engine objects, with Unity's null rules.
namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString()
        {
            return name;
        }
    }
}
