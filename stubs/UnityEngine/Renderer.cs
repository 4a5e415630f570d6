// Stand-in for the Unity engine (UnityEngine.Renderer): holds its materials; no drawing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }
}
