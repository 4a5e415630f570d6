/// <summary>
/// 物品主类 (ItemBase.MainType)
/// </summary>
public enum ItemMainType
{
    IMT_None = 0,
    /// <summary>
    /// 装备 (皮肤), 按子类型穿戴
    /// </summary>
    IMT_Equip = 1,
    /// <summary>
    /// 特殊物品 (碎片), 可堆叠
    /// </summary>
    IMT_Special = 2,
}
