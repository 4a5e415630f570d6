/// <summary>
/// 场景类型, the LevelSetup.Type column.
/// </summary>
public enum ESceneType
{
    None = 0,
    /// <summary>
    /// 启动
    /// </summary>
    STARTUP = 1,
    /// <summary>
    /// 登录
    /// </summary>
    LOGIN = 2,
    /// <summary>
    /// 主城
    /// </summary>
    MAIN = 3,
    /// <summary>
    /// 在线乱斗
    /// </summary>
    OnlineTurbulence = 4,
    /// <summary>
    /// 在线限时
    /// </summary>
    OnlineTimeLimit = 5,
    /// <summary>
    /// 离线练习
    /// </summary>
    OfflinePractice = 6,
    /// <summary>
    /// 在线组队
    /// </summary>
    OnlineTeam = 7,
}
