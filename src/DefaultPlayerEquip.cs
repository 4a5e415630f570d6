using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 英雄默认装备
/// </summary>
[ProtoContract]
public class DefaultPlayerEquip
{
    /// <summary>
    /// 英雄ID
    /// </summary>
	[ProtoMember(1)]
	[Description("英雄ID")]
    public int UnitID;
    /// <summary>
    /// 顺序
    /// </summary>
	[ProtoMember(2)]
	[Description("顺序")]
    public int Index;
    /// <summary>
    /// 物品ID
    /// </summary>
	[ProtoMember(3)]
	[Description("物品ID")]
    public int Item;
}
