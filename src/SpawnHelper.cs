/*
 * Splits pickup table entries into items (Type 1) and buffs (Type 2), summing each group's Random
 * weights. Spawn then instantiates a weighted pick from one group's prefabs.
 */
using UnityEngine;

public static class SpawnHelper
{
    public static int RandomItemMax;
    public static int RandomBuffMax;
    public static System.Collections.Generic.List<RandomBuffBase> RandomItems = new System.Collections.Generic.List<RandomBuffBase>();
    public static System.Collections.Generic.List<RandomBuffBase> RandomBuffs = new System.Collections.Generic.List<RandomBuffBase>();
    static bool mInit = false;
    public static void Init()
    {
        // Guarded so the lists and totals are filled only once; a second pass would double them.
        if (mInit) return;
        mInit = true;
        for (int i = 0; i < RandomBuffBaseManager.Instance.GetAllItem().Length; i++)
        {
            var entry = RandomBuffBaseManager.Instance.GetAllItem()[i];
            if (entry.Type == 1)
            {
                RandomItemMax += entry.Random;
                RandomItems.Add(entry);
            }
            else if (entry.Type == 2)
            {
                RandomBuffMax += entry.Random;
                RandomBuffs.Add(entry);
            }
        }
    }

    /// <summary>
    /// Puts a pickup at the position, drawn from the list by weight (RandomItems with RandomItemMax,
    /// or RandomBuffs with RandomBuffMax).
    /// </summary>
    public static GameObject Spawn(System.Collections.Generic.List<RandomBuffBase> list, int max, Vector3 position)
    {
        // Random.Range with ints excludes max, so weights [3, 5] with max 8 give 0 to 7. A draw of
        // 4 passes the first entry (4 - 3 = 1) and picks the second (1 - 5 = -4). Zero-weight
        // entries are never picked.
        int random = Random.Range(0, max);
        foreach (RandomBuffBase entry in list)
        {
            random -= entry.Random;
            if (random < 0)
                return (GameObject)Object.Instantiate(Resources.Load<GameObject>(entry.Preafab), position, Quaternion.identity);
        }
        return null;
    }
}
