using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Protobuf row for one equipment's stat bonuses. The ProtoMember numbers are the wire tags, so
/// renumbering or reusing one makes existing serialized data decode into the wrong field. A tag
/// missing from the data leaves its field at 0, or null for Name.
/// </summary>
[ProtoContract]
public class EquipAttrib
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
    /// 射程
    /// </summary>
	[ProtoMember(3)]
	[Description("射程")]
    public int RangeBonus;
    /// <summary>
    /// 射速
    /// </summary>
	[ProtoMember(4)]
	[Description("射速")]
    public int FireRate;
    /// <summary>
    /// 生命
    /// </summary>
	[ProtoMember(5)]
	[Description("生命")]
    public int HPMax;
    /// <summary>
    /// 攻击
    /// </summary>
	[ProtoMember(6)]
	[Description("攻击")]
    public int Damage;
    /// <summary>
    /// 攻击系数（自带负号）
    /// </summary>
	[ProtoMember(7)]
	[Description("攻击系数（自带负号）")]
    public int DamageReduction;
    /// <summary>
    /// 攻击吸血
    /// </summary>
	[ProtoMember(8)]
	[Description("攻击吸血")]
    public int Vampire;
    /// <summary>
    /// 暴击率
    /// </summary>
	[ProtoMember(9)]
	[Description("暴击率")]
    public int Critical;
    /// <summary>
    /// 暴击伤害
    /// </summary>
	[ProtoMember(10)]
	[Description("暴击伤害")]
    public int CriticalDamage;
    /// <summary>
    /// 获取经验
    /// </summary>
	[ProtoMember(11)]
	[Description("获取经验")]
    public int RevertExp;
    /// <summary>
    /// 获取血量
    /// </summary>
	[ProtoMember(12)]
	[Description("获取血量")]
    public int RevertHP;
    /// <summary>
    /// 伤害减免
    /// </summary>
	[ProtoMember(13)]
	[Description("伤害减免")]
    public int DamageRelief;
    /// <summary>
    /// 伤害反弹
    /// </summary>
	[ProtoMember(14)]
	[Description("伤害反弹")]
    public int InjuryRebound;
    /// <summary>
    /// 缩放
    /// </summary>
	[ProtoMember(15)]
	[Description("缩放")]
    public int Scale;
    /// <summary>
    /// 移动速度
    /// </summary>
	[ProtoMember(16)]
	[Description("移动速度")]
    public int MoveSpeed;
    /// <summary>
    /// 旋转速度
    /// </summary>
	[ProtoMember(17)]
	[Description("旋转速度")]
    public int RotationSpeed;
    /// <summary>
    /// 磁铁
    /// </summary>
	[ProtoMember(18)]
	[Description("磁铁")]
    public int MagnetScale;
    /// <summary>
    /// 攻击速度
    /// </summary>
	[ProtoMember(19)]
	[Description("攻击速度")]
    public int AttackSpeed;
}
