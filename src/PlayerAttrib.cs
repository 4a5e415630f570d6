using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Protobuf row with one class's stats at one level. The pair of ID and Level identifies a row, so
/// the same ID appears once per level.
/// </summary>
[ProtoContract]
public class PlayerAttrib
{

	/// <summary>
	/// 职业ID
	/// </summary>
	[ProtoMember(1)]
	[Description("职业ID")]
    public int ID;
    /// <summary>
    /// 等级
    /// </summary>
	[ProtoMember(2)]
	[Description("等级")]
    public int Level;
    /// <summary>
    /// 职业名
    /// </summary>
	[ProtoMember(3)]
	[Description("职业名")]
    public string RoleName;
    /// <summary>
    /// 升级所需经验
    /// </summary>
	[ProtoMember(4)]
	[Description("升级所需经验")]
    public int NextExp;
    /// <summary>
    /// 击杀经验
    /// </summary>
	[ProtoMember(5)]
	[Description("击杀经验")]
    public int KillExp;
    /// <summary>
    /// 被击杀经验
    /// </summary>
	[ProtoMember(6)]
	[Description("被击杀经验")]
    public int WasKillerExp;
    /// <summary>
    /// 缩放
    /// </summary>
	[ProtoMember(7)]
	[Description("缩放")]
    public int Scale;
    /// <summary>
    /// 移动速度
    /// </summary>
	[ProtoMember(8)]
	[Description("移动速度")]
    public int MoveSpeed;
    /// <summary>
    /// 旋转速度
    /// </summary>
	[ProtoMember(9)]
	[Description("旋转速度")]
    public int RotationSpeed;
    /// <summary>
    /// 生命
    /// </summary>
	[ProtoMember(10)]
	[Description("生命")]
    public int HPMax;
    /// <summary>
    /// 攻击
    /// </summary>
	[ProtoMember(11)]
	[Description("攻击")]
    public int Damage;
    /// <summary>
    /// 攻击系数（自带负号）
    /// </summary>
	[ProtoMember(12)]
	[Description("攻击系数（自带负号）")]
    public int DamageReduction;
    /// <summary>
    /// 攻击吸血
    /// </summary>
	[ProtoMember(13)]
	[Description("攻击吸血")]
    public int Vampire;
    /// <summary>
    /// 暴击率
    /// </summary>
	[ProtoMember(14)]
	[Description("暴击率")]
    public int Critical;
    /// <summary>
    /// 暴击伤害
    /// </summary>
	[ProtoMember(15)]
	[Description("暴击伤害")]
    public int CriticalDamage;
    /// <summary>
    /// 射程
    /// </summary>
	[ProtoMember(16)]
	[Description("射程")]
    public int RangeBonus;
    /// <summary>
    /// 射速
    /// </summary>
	[ProtoMember(17)]
	[Description("射速")]
    public int FireRate;
    /// <summary>
    /// 伤害反弹
    /// </summary>
	[ProtoMember(18)]
	[Description("伤害反弹")]
    public int InjuryRebound;
    /// <summary>
    /// 伤害减免
    /// </summary>
	[ProtoMember(19)]
	[Description("伤害减免")]
    public int DamageRelief;
    /// <summary>
    /// 获取经验加成
    /// </summary>
	[ProtoMember(20)]
	[Description("获取经验加成")]
    public int RevertExp;
    /// <summary>
    /// 获取血量加成
    /// </summary>
	[ProtoMember(21)]
	[Description("获取血量加成")]
    public int RevertHP;
    /// <summary>
    /// 磁铁
    /// </summary>
	[ProtoMember(22)]
	[Description("磁铁")]
    public int MagnetScale;
    /// <summary>
    /// 攻击速度
    /// </summary>
	[ProtoMember(23)]
	[Description("攻击速度")]
    public int AttackSpeed;
}
