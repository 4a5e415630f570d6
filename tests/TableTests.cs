using Xunit;

public class TableTests
{
    [Fact]
    public void RowsLoadFromTheirFileAndAnswerByKey()
    {
        ShopGoods goods = Singleton<ShopGoodsManager>.Instance.GetItem(1, 1);
        Assert.Equal(2002, goods.ItemId);
        Assert.Equal(60, goods.Price.MoneyNum);
        Assert.Equal(1100, Singleton<PlayerAttribManager>.Instance.GetItem(1000, 2).HPMax);
        Assert.Equal(5, Singleton<ShopGoodsManager>.Instance.GetAllItem().Length);
        Assert.Null(Singleton<ShopGoodsManager>.Instance.GetItem(1, 2));
        Assert.Null(Singleton<PlayerAttribManager>.Instance.GetItem(1000, 0));
    }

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
