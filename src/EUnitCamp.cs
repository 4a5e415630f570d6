/// <summary>
/// 阵营; FRIEND is the default of UnitInfo.UnitCamp.
/// </summary>
public enum EUnitCamp
{
    FRIEND,
    ENEMY,
    TEAM,
}
