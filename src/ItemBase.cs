/*
 * Declares the protobuf-serialized item table row. It holds identity, display text, main and sub
 * type codes, and icon, model and animator names. It also links to skills and nests two small cost
 * records, one for item count and one for money amount, that each print as colon-joined pairs.
 */
using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// The ProtoMember number is each field's tag in the serialized data. Renumbering or reusing a tag
/// makes previously written data load into the wrong field.
/// </summary>
[ProtoContract]
public class ItemBase
{
    /// <summary>
    /// ID
    /// </summary>
	[ProtoMember(1)]
	[Description("ID")]
    public int ID;
    /// <summary>
    /// 名字
    /// </summary>
	[ProtoMember(2)]
	[Description("名字")]
    public string Name;
    /// <summary>
    /// 描述说明
    /// </summary>
	[ProtoMember(3)]
	[Description("描述说明")]
    public string Desc;
    /// <summary>
    /// 主类标示
    /// </summary>
	[ProtoMember(4)]
	[Description("主类标示")]
    public int MainType;
    /// <summary>
    /// 子类标示
    /// </summary>
	[ProtoMember(5)]
	[Description("子类标示")]
    public int SubType;
    /// <summary>
    /// 图标
    /// </summary>
	[ProtoMember(6)]
	[Description("图标")]
    public string Icon;
    /// <summary>
    /// 基础品质
    /// </summary>
	[ProtoMember(7)]
	[Description("基础品质")]
    public int Quality;
    /// <summary>
    /// 模型
    /// </summary>
	[ProtoMember(8)]
	[Description("模型")]
    public string Model;
    /// <summary>
    /// 动作组
    /// </summary>
	[ProtoMember(9)]
	[Description("动作组")]
    public int ActionGround;
    /// <summary>
    /// 不兼容技能
    /// </summary>
	[ProtoMember(10)]
	[Description("不兼容技能")]
    public int[] IncompatibleSkill;
    /// <summary>
    /// 主动技能
    /// </summary>
	[ProtoMember(11)]
	[Description("主动技能")]
    public int ActiveSkill;
    /// <summary>
    /// 主动技能CD
    /// </summary>
	[ProtoMember(12)]
	[Description("主动技能CD")]
    public int ActiveSkillCD;
    /// <summary>
    /// 动画控制器
    /// </summary>
	[ProtoMember(13)]
	[Description("动画控制器")]
    public string AnimatorOverrideController;
    /// <summary>
    /// Pairs an item ID with a count. Its tags start again at 1, independent of the outer class.
    /// </summary>
    [ProtoContract]
    public class ItemCost
    {
        [ProtoMember(1)]
        [Description("")]
        public int ItemId;
        [ProtoMember(2)]
        [Description("")]
        public int ItemNum;
        
        public override string ToString()
        {
            // Joins ItemId and ItemNum with a colon, e.g. 1001 and 5 give "1001:5".
            return ItemId + ":" + ItemNum;
        }
    }
    /// <summary>
    /// Pairs a money type code with an amount, using the same tag layout and text form as ItemCost.
    /// </summary>
    [ProtoContract]
    public class MoneyCost
    {
        [ProtoMember(1)]
        [Description("")]
        public int MoneyType;
        [ProtoMember(2)]
        [Description("")]
        public int MoneyNum;
        
        public override string ToString()
        {
            return MoneyType + ":" + MoneyNum;
        }
    }
}
