using UnityEngine;

public class LayerMaskHelper
{
    /// <summary>
    /// 返回阻挡碰撞
    /// </summary>
    public static int HitBlockLayerMask
    {
        get { return GetLayerMask("Ground", "Obstruct"); }
    }

    /// <summary>
    /// 返回人物指示
    /// </summary>
    public static int UnitLayerMask
    {
        get { return GetLayerMask("Unit"); }
    }

    /// <summary>
    /// 返回道具检测
    /// </summary>
    public static int RandomItemLayerMask
    {
        get { return GetLayerMask("Unit", "RandomBuff"); }
    }

    /// <summary>
    /// Gets the layer mask.
    /// </summary>
    /// <param name="layerNames">Layer names.</param>
    public static int GetLayerMask(params string[] layerNames)
    {
        // Layer names that do not exist return -1 and are skipped, so a misspelled name just
        // contributes nothing.
        int mask = 0;
        foreach (string name in layerNames)
        {
            int layer = LayerMask.NameToLayer(name);
            if (layer >= 0)
            {
                mask |= 1 << layer;
            }
        }
        return mask;
    }

    /// <summary>
    /// 比较检测Layer是否相交.
    /// </summary>
    public static bool CompareLayer(int layer,int layerMask)
    {
        return (((1 << layer) & layerMask) != 0);
    }
}
