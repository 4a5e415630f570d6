/// <summary>
/// 攻击结果
/// </summary>
public enum ECombatResult
{
    NORMAL,     //一般
    CRITICAL,   //暴击
}
