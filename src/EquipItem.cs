/*
 * Wraps an Item as equipment and looks up its EquipAttrib table row by BaseID at construction.
 * Item.ToEquipItem creates it only for items whose ItemBase has the equip main type.
 */
using UnityEngine;

public class EquipItem
{
    private Item mItem;
    /// <summary>
    /// 装备属性表
    /// </summary>
    private EquipAttrib mEquipAttrib;

    public EquipItem(Item item)
    {
        mItem = item;
        mEquipAttrib = Singleton<EquipAttribManager>.Instance.GetItem(item.BaseID);
        if (mEquipAttrib == null)
        {
            // EquipAttrib stays null here, so callers must check it.
            Debug.LogErrorFormat("EquipItem: 找不到表格数据EquipAttribManager ID[{0}]", item.BaseID);
        }
    }

    /// <summary>
    /// 道具
    /// </summary>
    public Item Item
    {
        get { return mItem; }
    }

    /// <summary>
    /// 图鉴信息
    /// </summary>
    public ItemBase ItemBase
    {
        get { return mItem.ItemBase; }
    }

    /// <summary>
    /// 装备属性表
    /// </summary>
    public EquipAttrib EquipAttrib
    {
        get { return mEquipAttrib; }
    }
}
