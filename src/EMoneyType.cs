/// <summary>
/// 货币类型 (与服务器共用; 表格中的 MoneyType 即此值)
/// </summary>
public enum EMoneyType
{
    EM_None = 0,
    /// <summary>
    /// 金币
    /// </summary>
    EM_Gold = 1,
    /// <summary>
    /// 钻石
    /// </summary>
    EM_Gem = 2,
}
