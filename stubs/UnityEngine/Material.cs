// Stand-in for the Unity engine (UnityEngine.Material): no drawing, so the colours set on it are not kept.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Material source)
        {
            name = source.name;
        }

        public void SetColor(string name, Color color)
        {
        }
    }
}
