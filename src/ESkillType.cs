/// <summary>
/// 技能类型: the values are SkillBase IDs.
/// </summary>
public enum ESkillType
{
    /// <summary>
    /// Each value is a SkillBase row ID, so every member needs a matching row.
    /// </summary>
    PuGong = 5000,          //普攻
    LianShe = 5001,         //连射
    SpringBoard = 5002,     //跳板
    GenericEagle = 5003,    //鹰眼
    Poison = 5004,          //忍者镖
    FastMove = 5005,        //疾行
    ChuanQiangJian = 5006,  //穿墙箭
    ZhuiZongJian = 5007,    //追踪箭
    WanQuDanDao = 5008,     //弯曲弹道
    ZheSheDanDao = 5009,    //折射弹道
    ZiDanBianDa = 5010,     //子弹变大
    TanLi = 5011,           //弹力
    HuiXuan = 5012,         //回旋
    FenNu = 5013,           //愤怒
    JuDun = 5014,           //举盾
}
