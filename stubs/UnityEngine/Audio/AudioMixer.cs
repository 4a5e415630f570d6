// Stand-in for the Unity engine (UnityEngine.Audio.AudioMixer): holds its exposed parameters; no sound.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> mValues = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            mValues[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return mValues.TryGetValue(name, out value);
        }
    }
}
