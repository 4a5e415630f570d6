// Stand-in for the Unity engine (UnityEngine.Animator): parameters, and one current state per layer whose
// normalizedTime advances with time over the state's length (each frame, times speed). Play(state, layer,
// time) switches a layer's state at once, as SetTrigger does to a state's trigger; there are no other
// transitions. What a controller would hold comes from these fields, which a prefab description
// (<path>.prefab.json) sets:
//   {"type": "Animator", "fields": {
//     "controller": "<controller name>",            runtimeAnimatorController starts as one of this name
//     "layers": [                                    layer 0 first; layerCount is their number
//       {"name": "Base Layer",                       the layer's name (fullPathHash hashes "<layer>.<state>")
//        "start": "Idle",                            the starting state (the first state if left out)
//        "states": [{"name": "Idle", "length": 1.0, "loop": true},   length in seconds (1 if left out)
//                   {"name": "Dead", "length": 0.8, "loop": false, "trigger": "Die"}]}]}}   trigger: SetTrigger plays it
// normalizedTime goes on past 1 (a looping state's whole part counts its loops; a non-looping one stays
// in its state), as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public AnimatorLayer[] layers;
        public string controller;
        public float speed = 1f;

        private RuntimeAnimatorController mController;
        [System.NonSerialized] private AnimatorState[] mStates;
        [System.NonSerialized] private float[] mTimes;
        private Dictionary<string, object> mParameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                if (mController == null && !string.IsNullOrEmpty(controller))
                    mController = new RuntimeAnimatorController { name = controller };
                return mController;
            }
            set { mController = value; }
        }

        public int layerCount
        {
            get { return layers == null ? 0 : layers.Length; }
        }

        /// <summary>Each layer's current state (its starting state until Play), made when first asked.</summary>
        private AnimatorState[] States
        {
            get
            {
                if (mStates == null || mStates.Length != layerCount)
                {
                    mStates = new AnimatorState[layerCount];
                    mTimes = new float[layerCount];
                    for (int i = 0; i < layerCount; i++)
                        mStates[i] = Find(i, layers[i].start) ?? (layers[i].states != null && layers[i].states.Length > 0 ? layers[i].states[0] : null);
                }
                return mStates;
            }
        }

        private AnimatorState Find(int layer, string stateName)
        {
            if (stateName == null || layers[layer].states == null)
                return null;
            foreach (AnimatorState s in layers[layer].states)
                if (s.name == stateName || layers[layer].name + "." + s.name == stateName)
                    return s;
            return null;
        }

        /// <summary>Switches the layer (-1: the first layer that has the state) to the state at a normalized time.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimatorState[] states = States;
            for (int i = 0; i < layerCount; i++)
            {
                if (layer >= 0 && i != layer)
                    continue;
                AnimatorState s = Find(i, stateName);
                if (s == null)
                    continue;
                states[i] = s;
                mTimes[i] = normalizedTime * s.length;
                return;
            }
            Debug.LogWarning("Animator.GotoState: State could not be found (" + stateName + ", layer " + layer + ")");
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState[] states = States;
            if (layerIndex < 0 || layerIndex >= states.Length || states[layerIndex] == null)
                return new AnimatorStateInfo();
            AnimatorState s = states[layerIndex];
            return new AnimatorStateInfo(layers[layerIndex].name, s, s.length > 0f ? mTimes[layerIndex] / s.length : 1f);
        }

        /// <summary>Advances every layer's state time (called by the frame loop).</summary>
        internal void Step(float dt)
        {
            AnimatorState[] states = States;
            for (int i = 0; i < states.Length; i++)
                mTimes[i] += dt * speed;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        private T Get<T>(string name)
        {
            object v;
            return mParameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value) { mParameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { mParameters[name] = value; }
        /// <summary>Plays the states that this trigger leads to, from their start.</summary>
        public void SetTrigger(string name)
        {
            mParameters[name] = true;
            for (int i = 0; i < layerCount; i++)
                foreach (AnimatorState s in layers[i].states ?? new AnimatorState[0])
                    if (s.trigger == name)
                        Play(s.name, i, 0f);
        }
    }
}
