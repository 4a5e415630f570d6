/// <summary>
/// 单位属性; 值 n 即 UnitAttrib.Update 掩码的第 n 位, 也是 UnitAttrib 的 ProtoMember 序号
/// </summary>
public enum EAttribute
{
    EA_None = 0,
    EA_RangeBonus = 1,
    EA_FireRate = 2,
    EA_HPMax = 3,
    EA_Damage = 4,
    EA_DamageReduction = 5,
    EA_Vampire = 6,
    EA_Critical = 7,
    EA_CriticalDamage = 8,
    EA_RevertExp = 9,
    EA_RevertHP = 10,
    EA_DamageRelief = 11,
    EA_InjuryRebound = 12,
    EA_Scale = 13,
    EA_MoveSpeed = 14,
    EA_RotationSpeed = 15,
    EA_Max = 16,
}
