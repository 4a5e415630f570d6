using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 每日任务
/// </summary>
[ProtoContract]
public class TaskBase
{
    /// <summary>
    /// ID
    /// </summary>
	[ProtoMember(1)]
	[Description("ID")]
    public int ID;
    /// <summary>
    /// 名称
    /// </summary>
	[ProtoMember(2)]
	[Description("名称")]
    public string Name;
    /// <summary>
    /// 描述
    /// </summary>
	[ProtoMember(3)]
	[Description("描述")]
    public string Desc;
    /// <summary>
    /// 任务类型
    /// </summary>
	[ProtoMember(4)]
	[Description("任务类型")]
    public int Type;
    /// <summary>
    /// 完成条件
    /// </summary>
	[ProtoMember(5)]
	[Description("完成条件")]
    public int Condition;
    /// <summary>
    /// 参数1
    /// </summary>
	[ProtoMember(6)]
	[Description("参数1")]
    public int Param1;
    /// <summary>
    /// 目标数量
    /// </summary>
	[ProtoMember(7)]
	[Description("目标数量")]
    public int Param2;
    /// <summary>
    /// 奖励货币
    /// </summary>
	[ProtoMember(8)]
	[Description("奖励货币")]
    public ItemBase.MoneyCost[] RewardMoney;
    /// <summary>
    /// 奖励物品
    /// </summary>
	[ProtoMember(9)]
	[Description("奖励物品")]
    public ItemBase.ItemCost[] RewardItem;
}
