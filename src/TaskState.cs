/// <summary>
/// 任务状态
/// </summary>
public enum TaskState
{
    /// <summary>
    /// 进行中
    /// </summary>
    TS_None = 0,
    /// <summary>
    /// 已完成, 可领取
    /// </summary>
    TS_Finished = 1,
    /// <summary>
    /// 已领取
    /// </summary>
    TS_Received = 2,
}
