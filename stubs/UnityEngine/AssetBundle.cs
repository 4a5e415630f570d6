// Stand-in for the Unity engine (UnityEngine.AssetBundle): a set of named assets; LoadAsset finds one by
// name and type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal List<Object> mAssets = new List<Object>();

        public Object LoadAsset(string name, Type type)
        {
            return mAssets.Find(a => a.name == name && type.IsInstanceOfType(a));
        }
    }
}
