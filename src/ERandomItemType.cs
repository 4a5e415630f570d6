/// <summary>
/// 地图拾取物类型 (RandomItemBase)
/// </summary>
public enum ERandomItemType
{
    Exp = 1,    //经验
    HP = 2,     //生命
    Buff = 3,   //Buff
}
