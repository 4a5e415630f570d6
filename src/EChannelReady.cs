/// <summary>
/// 准备状态, kept in the TNet player data "Ready".
/// </summary>
public enum EChannelReady
{
    /// <summary>
    /// 未准备
    /// </summary>
    UnReady = 0,
    /// <summary>
    /// 已准备
    /// </summary>
    Ready = 1,
}
