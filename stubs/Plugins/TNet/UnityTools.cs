// Stand-in for TNet (TNet.UnityTools): TNet's helpers for game objects.
using UnityEngine;

namespace TNet
{
    public static class UnityTools
    {
        /// <summary>A copy of the prefab in the scene, as an [RCC] function makes it.</summary>
        public static GameObject Instantiate(this GameObject go)
        {
            return Object.Instantiate(go);
        }

        /// <summary>Ends the object: a networked one in every client of the channel, any other here.</summary>
        public static void DestroySelf(GameObject go)
        {
            TNObject tno = go.GetComponent<TNObject>();
            if (tno != null && tno.uid != 0 && TNManager.isInChannel)
                TNManager.client.Destroy(tno.uid);
            else
                Object.Destroy(go);
        }
    }
}
