// Stand-in for PathologicalGames PoolManager (PathologicalGames.SpawnPool): spawns a prefab by its Resources path, reusing a
// despawned instance of it when there is one; despawning (now or after a delay) deactivates the instance for later reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName;

        private List<Transform> mSpawned = new List<Transform>();
        private List<Transform> mDespawned = new List<Transform>();
        private Dictionary<Transform, string> mPrefabNames = new Dictionary<Transform, string>();

        /// <summary>The pool's own object, where despawned instances wait when no other parent is given.</summary>
        public Transform group
        {
            get { return transform; }
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = null;
            mDespawned.RemoveAll(t => t == null);
            foreach (Transform t in mDespawned)
            {
                if (mPrefabNames[t] == prefabName)
                {
                    inst = t;
                    break;
                }
            }

            if (inst != null)
            {
                mDespawned.Remove(inst);
                inst.SetParent(parent != null ? parent : group);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                GameObject prefab = Resources.Load<GameObject>(prefabName);
                if (prefab == null)
                {
                    Debug.LogErrorFormat("SpawnPool {0}: no prefab {1}", poolName, prefabName);
                    return null;
                }
                inst = Object.Instantiate(prefab, pos, rot, parent != null ? parent : group).transform;
                mPrefabNames[inst] = prefabName;
            }
            mSpawned.Add(inst);
            return inst;
        }

        public bool IsSpawned(Transform instance)
        {
            return mSpawned.Contains(instance);
        }

        public void Despawn(Transform instance, Transform parent)
        {
            if (!mSpawned.Remove(instance))
            {
                Debug.LogWarningFormat("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance.name);
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(parent);
            mDespawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            StartCoroutine(DespawnAfter(instance, seconds, parent));
        }

        private IEnumerator DespawnAfter(Transform instance, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            // It may have been despawned meanwhile, or destroyed with its parent.
            if (instance != null && IsSpawned(instance))
                Despawn(instance, parent);
        }
    }
}
