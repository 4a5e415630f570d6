/*
 * Checks ShopGoodsManager.ForEach on key 1: it visits goods 2001 then 2002, and a callback
 * returning false stops the walk after the first item.
 */
using Xunit;

public class TableTests
{
    [Fact]
    public void ForEachWalksOneHighKeyInOrderAndStopsOnFalse()
    {
        System.Collections.Generic.List<int> items = new System.Collections.Generic.List<int>();
        Singleton<ShopGoodsManager>.Instance.ForEach(1, (goods) => { items.Add(goods.ItemId); return true; });
        Assert.Equal(new[] { 2001, 2002 }, items);
        items.Clear();
        Singleton<ShopGoodsManager>.Instance.ForEach(1, (goods) => { items.Add(goods.ItemId); return false; });
        Assert.Equal(new[] { 2001 }, items);
    }
}
