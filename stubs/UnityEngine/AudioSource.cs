// Stand-in for the Unity engine (UnityEngine.AudioSource): holds its clip and volume; no sound.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
        }
    }
}
