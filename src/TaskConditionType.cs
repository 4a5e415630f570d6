/// <summary>
/// 任务完成条件 (TaskBase.Condition); Param1 为关卡类型 (0 为任意), Param2 为目标数量
/// </summary>
public enum TaskConditionType
{
    TCT_None = 0,
    /// <summary>
    /// 完成战斗场数
    /// </summary>
    TCT_Battle = 1,
    /// <summary>
    /// 战斗中击杀数
    /// </summary>
    TCT_Kill = 2,
}
