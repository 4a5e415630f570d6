// Stand-in for the Unity engine (UnityEngine.AudioSource): holds its clip and volume and whether it plays; no sound.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }
    }
}
