/// <summary>
/// 频道类型, kept in the TNet channel data "ChannelType"; 0 is invalid.
/// </summary>
public enum EChannelType
{
    None = 0,
    /// <summary>
    /// 在线乱斗
    /// </summary>
    OnlineTurbulence = 1,
    /// <summary>
    /// 在线限时
    /// </summary>
    OnlineTimeLimit = 2,
    /// <summary>
    /// 离线练习
    /// </summary>
    OfflinePractice = 3,
    /// <summary>
    /// 在线组队
    /// </summary>
    OnlineTeam = 4,
    /// <summary>
    /// 乱斗房间
    /// </summary>
    OnlineTurbulenceRoom = 5,
    /// <summary>
    /// 组队房间
    /// </summary>
    OnlineTeamRoom = 6,
}
