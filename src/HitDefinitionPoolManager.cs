/*
 * Creates the one manager object on first access to Instance. Spawn instantiates a new copy of the
 * HitDefinition prefab from Resources under the manager and adds the component if it is missing;
 * Despawn destroys the object, so no instance is reused.
 */
using UnityEngine;

public class HitDefinitionPoolManager : MonoBehaviour
{
    private static HitDefinitionPoolManager mInstance;
    public static HitDefinitionPoolManager Instance
    {
        get
        {
            // Unity's overloaded bool check is also false for a destroyed manager, so one is
            // recreated.
            if (!mInstance)
            {
                mInstance = new GameObject("HitDefinitionPoolManager").AddComponent<HitDefinitionPoolManager>();
            }
            return mInstance;
        }
    }

    public HitDefinition Spawn()
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>("HitDefinition"));
        if (obj == null)
        {
            return null;
        }
        obj.transform.SetParent(mInstance.transform);
        HitDefinition hd = obj.GetComponent<HitDefinition>();
        if (hd == null)
        {
            hd = obj.AddComponent<HitDefinition>();
        }
        return hd;
    }

    public void Despawn(HitDefinition instance)
    {
        Destroy(instance.gameObject);
    }
}
