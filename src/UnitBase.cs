using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 英雄 (单位) 定义
/// </summary>
[ProtoContract]
public class UnitBase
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
    /// 预制体
    /// </summary>
	[ProtoMember(3)]
	[Description("预制体")]
    public string Prefab;
    /// <summary>
    /// 职业技能
    /// </summary>
	[ProtoMember(4)]
	[Description("职业技能")]
    public int[] ProfessionalSkill;
    /// <summary>
    /// 进阶技能
    /// </summary>
	[ProtoMember(5)]
	[Description("进阶技能")]
    public int[] AdvancedSkill;
}
