/// <summary>
/// 商店类型; the value is the shop ID (ShopGoods.ShopId) that SkinWnd walks.
/// </summary>
public enum EShopType
{
    /// <summary>
    /// 钻石商店
    /// </summary>
    Gem = 1,
    /// <summary>
    /// 金币商店
    /// </summary>
    Gold = 2,
    /// <summary>
    /// 碎片商店
    /// </summary>
    Fragment = 3,
}
