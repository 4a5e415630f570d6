/// <summary>
/// 单位属性 (Player.GetAttrib). The names are data: BuffBase.AttribEffect holds one of them.
/// </summary>
public enum EPA
{
    /// <summary>
    /// Members are stored by name in BuffBase.AttribEffect, so renaming one breaks every row that
    /// uses it.
    /// </summary>
    HP_CURRENT,         //当前生命
    HP_MAX,             //生命上限
    DAMAGE,             //伤害
    DAMAGE_REDUCTION,   //减伤比
    DAMAGE_RELIEF,      //减伤
    CRITICAL,           //暴击率
    CRITICAL_DAMAGE,    //暴击伤害加成比
    REVERT_EXP,         //经验加成
    REVERT_HP,          //回血加成
    RANGE_BONUS,        //范围加成
    FIRE_RATE,          //攻击频率
    MOVE_SPEED,         //移动速度
    ROTATION_SPEED,     //转向速度
    VAMPIRE,            //吸血比
    SCALE,              //体型大小
    INJURY_REBOUND,     //受伤反弹伤害比
    ATTACK_SPEED,       //移动时攻击速度
    MAGNET_SCALE,       //领取道具范围
    SKILL,              //技能 (Buff: Add 为技能ID)
    GOD,                //无敌 (Buff)
    /// <summary>
    /// MAX comes after every real attribute and means none.
    /// </summary>
    MAX,                //无属性
}
