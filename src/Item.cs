using ProtoBuf;
using UnityEngine;

/// <summary>
/// 道具信息
/// </summary>
[ProtoContract]
public class Item : ICommand
{
    /// <summary>
    /// Attrib is never null after construction, even when the serialized data has no field 4.
    /// </summary>
    public Item()
    {
        Attrib = new ItemAttrib();
    }

    /// <summary>
    /// 唯一索引 从1开始自增长
    /// </summary>
    [ProtoMember(1)]
    public int Key { get; set; }

    /// <summary>
    /// 编号
    /// </summary>
    [ProtoMember(2)]
    public int BaseID { get; set; }

    /// <summary>
    /// 数量 场景宠物血量
    /// </summary>
    [ProtoMember(3)]
    public int Number { get; set; }

    /// <summary>
    /// 道具属性
    /// </summary>
    [ProtoMember(4)]
    public ItemAttrib Attrib { get; set; }

    /// <summary>
    /// 道具图鉴信息
    /// </summary>
    public ItemBase ItemBase { get; set; }

    /// <summary>
    /// 客户端表格信息初始化
    /// </summary>
    public bool Init()
    {
        ItemBase = Singleton<ItemBaseManager>.Instance.GetItem(BaseID);
        if (ItemBase == null)
        {
            Debug.LogErrorFormat("Item: 找不到表格数据ItemBase[{0}]", BaseID);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null when Init has not succeeded or the item is not equipment.
    /// </summary>
    public EquipItem ToEquipItem()
    {
        if (ItemBase == null)
        {
            return null;
        }

        if (ItemBase.MainType != (int)ItemMainType.IMT_Equip)
        {
            return null;
        }

        return new EquipItem(this);
    }
}

/// <summary>
/// 道具属性
/// </summary>
[ProtoContract]
public class ItemAttrib : ICommand
{
    /// <summary>
    /// 已装备 0 未装备 1 装备中
    /// </summary>
    [ProtoMember(1)]
    public int Equiped { get; set; }

    /// <summary>
    /// 玩家正装备中
    /// </summary>
    public bool PlayerEquiped { get { return Equiped == (int)EItemEquipState.Equipment; } }
}
