/*
 * Models a player's inventory as protobuf data. Packages wraps one backpack Package, whose Items
 * map integer keys to Item objects, and SkillPackage holds skill entries the same way. Init calls
 * cascade from Packages to the backpack and on to every Item. Package's lookups read that one
 * dictionary, either by key, by BaseID (first match, all matches or summed Number), or by equipped
 * state for items whose ItemBase has the equipment main type.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class Packages : ICommand
{
    [ProtoMember(1)]
    public int id_seq;

    public Packages()
    {
        // Building the backpack here means a fresh instance can call Init or BackPack without a
        // null check.
        BackPack = new Package();
    }
    /// <summary>
    /// 背包
    /// </summary>
    [ProtoMember(2)]
    public Package BackPack { get; set; }


    public void Init()
    {
        BackPack.Init();
    }
}


/// <summary>
/// 物品管理
/// </summary>
[ProtoContract]
public class Package : ICommand
{
    public Package()
    {
        Items = new Dictionary<int, Item>();
    }

    /// <summary>
    /// Calls Init on every stored item and returns true in every case.
    /// </summary>
    public bool Init()
    {
        foreach (var item in Items.Values)
            item.Init();

        return true;
    }

    /// <summary>
    /// 物品
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, Item> Items { get; set; }

    /// <summary>
    /// 根据物品ID查找物品
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Item FindItem(int id)
    {
        Item item = null;
        if (Items.TryGetValue(id, out item)) return item;
        else return null;
    }

    /// <summary>
    /// 根据物品基础ID查找对应背包的物品
    /// </summary>
    /// <param name="baseID"></param>
    /// <returns></returns>
    public Item FindItemWithBase(int baseID)
    {
        // Dictionary enumeration order is not defined, so when several items share a BaseID, which
        // one is returned is not fixed.
        foreach (var i in Items.Values)
        {
            if (i.BaseID == baseID)
                return i;
        }
        return null;
    }


    /// <summary>
    /// 根据基础ID，查找背包物品列表
    /// </summary>
    /// <param name="baseID"></param>
    /// <returns></returns>
    public List<Item> FindItemsWithBase(int baseID)
    {
        // Returns an empty list, not null, when nothing matches.
        List<Item> items = new List<Item>();
        foreach (var i in Items.Values)
        {
            if (i.BaseID == baseID)
                items.Add(i);
        }
        return items;
    }

    /// <summary>
    /// 根据基础ID，查找背包数量
    /// </summary>
    /// <param name="baseID"></param>
    /// <returns></returns>
    public int FindItemCountWithBase(int baseID)
    {
        // Adds up Number rather than counting entries: two items with this BaseID and Numbers 3
        // and 4 give 7.
        int count = 0;
        foreach (var i in Items.Values)
        {
            if (i.BaseID == baseID)
                count += i.Number;
        }
        return count;
    }

    /// <summary>
    /// 根据游戏子类型查找穿戴装备
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public Item FindEquipItemWithSub(int sub)
    {
        // Returns the first item that is equipment, is worn and has this SubType, or null; Attrib
        // is read only after the type test passes.
        foreach (var i in Items.Values)
        {
            // ItemBase is checked first because items without one cannot be classified.
            if (i.ItemBase != null
                && i.ItemBase.MainType == (int)ItemMainType.IMT_Equip //装备类型的根据子类型来判断
                && i.Attrib.PlayerEquiped   //穿戴
                && i.ItemBase.SubType == sub)
                return i;
        }

        return null;
    }

    /// <summary>
    /// 获取装备列表
    /// </summary>
    /// <returns></returns>
    public List<Item> FindEquipItems()
    {
        // Uses the same filter without the SubType test, so all worn equipment is collected.
        List<Item> items = new List<Item>();
        foreach (var i in Items.Values)
        {
            if (i.ItemBase != null && i.ItemBase.MainType == (int)ItemMainType.IMT_Equip //装备类型的根据子类型来判断
                && i.Attrib.PlayerEquiped)   //穿戴
            {
                items.Add(i);
            }
        }
        return items;
    }
}

[ProtoContract]
public class SkillPackage
{
    public SkillPackage()
    {
        Items = new Dictionary<int, SkillItem>();
    }

    [ProtoMember(1)]
    public Dictionary<int, SkillItem> Items { get; set; }
}
