/// <summary>
/// 排行榜类型 (与服务器共用)
/// </summary>
public enum RankType
{
    RT_None = 0,
    /// <summary>
    /// 乱斗: 在线乱斗的乱斗大师次数
    /// </summary>
    RT_Luandou = 1,
    /// <summary>
    /// 限时: 限时赛的 MVP 次数
    /// </summary>
    RT_Xianshi = 2,
    /// <summary>
    /// 离线: 离线练习的乱斗大师次数
    /// </summary>
    RT_Lixian = 3,
}
