// Stand-in for the Unity engine (UnityEngine.Graphics): nothing is drawn here.
namespace UnityEngine
{
    public static class Graphics
    {
        /// <summary>Draws a mesh for one frame: no drawing in the stand-in.</summary>
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
        {
        }
    }
}
