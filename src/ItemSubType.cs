/// <summary>
/// 物品子类 (ItemBase.SubType): 装备的穿戴位置
/// </summary>
public enum ItemSubType
{
    IST_None = 0,
    /// <summary>
    /// 皮肤
    /// </summary>
    IST_Skin = 2,
}
