/// <summary>
/// 红点, 值为 RedPointInfo.mask 中的位序号 (须小于 32)
/// </summary>
public enum RedPoint
{
    RP_None = 0,
    /// <summary>
    /// 有可领取的任务奖励
    /// </summary>
    RP_Task = 1,
}
