/// <summary>
/// 任务类型 (TaskBase.Type)
/// </summary>
public enum TaskType
{
    TT_None = 0,
    /// <summary>
    /// 每日任务
    /// </summary>
    TT_Daily = 1,
}
