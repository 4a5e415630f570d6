/// <summary>
/// 单位类型 (UnitInfo.UnitType, set on the prefab)
/// </summary>
public enum EUnitType
{
    LOCAL_PLAYER,   //本机玩家
    OTHER_PLAYER,   //其他玩家 (AI)
    PET,            //宠物
}
