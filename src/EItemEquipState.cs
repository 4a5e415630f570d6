/// <summary>
/// 道具装备状态 (ItemAttrib.Equiped: 0 未装备)
/// </summary>
public enum EItemEquipState
{
    Equipment = 1,  //装备中
}
