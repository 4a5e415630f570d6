// Stand-in for the Unity engine (UnityEngine.LayerMask): the project's layers by name. Unity's own layers
// keep their numbers; the game's layers (the names src asks for) are numbered from 8 as a project's are.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Ground", 8 },
            { "Obstruct", 9 },
            { "Unit", 10 },
            { "RandomBuff", 11 },
        };

        /// <summary>The layer's number, or -1 for a name that is not a layer.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && sLayers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
