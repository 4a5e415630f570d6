// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera (as NGUI's UI camera is) over a
// screen of pixelWidth x pixelHeight; a screen point maps to the camera's plane, orthographicSize world
// units from the centre to the top edge, and the ray goes along the camera's forward.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = orthographicSize / (pixelHeight * 0.5f);
            Vector3 local = new Vector3((pos.x - pixelWidth * 0.5f) * unit, (pos.y - pixelHeight * 0.5f) * unit, 0f);
            return new Ray(transform.position + transform.rotation * local, transform.forward);
        }
    }
}
