// Stand-in for the Unity engine (UnityEngine.SkinnedMeshRenderer): holds its bones; there is no geometry, so
// BakeMesh leaves the mesh empty.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];

        public void BakeMesh(Mesh mesh)
        {
        }
    }
}
