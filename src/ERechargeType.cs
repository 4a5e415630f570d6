/// <summary>
/// 充值类型, the tab RechargeWnd shows.
/// </summary>
public enum ERechargeType
{
    /// <summary>
    /// 金币
    /// </summary>
    Gold,
    /// <summary>
    /// 钻石
    /// </summary>
    Gem,
}
