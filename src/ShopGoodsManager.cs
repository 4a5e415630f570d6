/// <summary>
/// Keys shop goods by shop ID and slot index, packed into one long.
/// </summary>
public class ShopGoodsManager : TableManager<ShopGoods, ShopGoodsManager>
{
    public override long Key(ShopGoods item)
    {
        return (((long)item.ShopId) << 32) + item.Index;
    }

    public ShopGoods GetItem(int key1,int key2)
    {
        // Packs exactly as Key does, e.g. shop 2 with index 7 gives 2·2^32+7 = 8589934599.
        return GetItem((((long)key1) << 32) + key2);
    }
}
