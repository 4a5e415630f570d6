/*
 * Spawns and despawns prefabs through the PathologicalGames pool named "PoolPrefab". The shorter
 * overloads fill in identity rotation and a null parent. When the pool is missing, each call logs
 * an error, and spawning returns null.
 */
using UnityEngine;
using PathologicalGames;

public static class PoolPrefabHelper
{
    public static Transform SpawnPrefab(string prefab, Vector3 pos)
    {
        return SpawnPrefab(prefab, pos, Quaternion.identity);
    }

    public static Transform SpawnPrefab(string prefab, Vector3 pos, Quaternion rot)
    {
        return SpawnPrefab(prefab, pos, rot, null);
    }

    public static Transform SpawnPrefab(string prefab, Vector3 pos, Quaternion rot, Transform parent)
    {
        if (!PoolManager.Pools.ContainsKey("PoolPrefab"))
        {
            Debug.LogErrorFormat("PoolPrefabHelper: 找不到资源池[PoolPrefab]!");
            return null;
        }

        return PoolManager.Pools["PoolPrefab"].Spawn(prefab, pos, rot, parent);
    }

    public static void DespawnPrefab(Transform instance)
    {
        DespawnPrefab(instance, 0f);
    }

    public static void DespawnPrefab(Transform instance, float delay)
    {
        if (!PoolManager.Pools.ContainsKey("PoolPrefab"))
        {
            Debug.LogErrorFormat("PoolPrefabHelper: 找不到资源池[PoolPrefab]!");
            return;
        }

        // Only instances this pool spawned are despawned; anything else logs its name and is left
        // alone.
        if (PoolManager.Pools["PoolPrefab"].IsSpawned(instance))
        {
            // A positive delay despawns after that many seconds, and zero or less despawns at
            // once; both pass the pool's group transform.
            if (delay > 0f)
                PoolManager.Pools["PoolPrefab"].Despawn(instance, delay, PoolManager.Pools["PoolPrefab"].group);
            else
                PoolManager.Pools["PoolPrefab"].Despawn(instance, PoolManager.Pools["PoolPrefab"].group);
        }
        else
        {
            Debug.LogErrorFormat("PoolPrefabHelper: [{0}]资源未通过[PoolPrefab]实例!", instance.name);
            return;
        }
    }
}
