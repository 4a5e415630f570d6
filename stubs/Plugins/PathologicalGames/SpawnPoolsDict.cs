// Stand-in for PathologicalGames PoolManager (PathologicalGames.SpawnPoolsDict): the pools by name. The game's pools were
// objects in its scenes, which are not here: a pool is made (as a scene object) when the code first names it, and made again
// once a scene load has ended its object.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        private Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();

        public bool ContainsKey(string poolName)
        {
            return this[poolName] != null;
        }

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!mPools.TryGetValue(key, out pool) || pool == null)
                {
                    pool = new GameObject(key).AddComponent<SpawnPool>();
                    pool.poolName = key;
                    mPools[key] = pool;
                }
                return pool;
            }
        }
    }
}
