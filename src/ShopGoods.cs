/*
 * Declares a protobuf-serialized shop goods row. It records which shop and slot it belongs to, the
 * item and quantity sold, a money price and an item exchange cost. It also holds a discount and
 * daily and total purchase limits. The two nested cost records print as colon-joined pairs.
 */
using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 商店货品
/// </summary>
[ProtoContract]
public class ShopGoods
{
    /// <summary>
    /// 商店ID
    /// </summary>
	[ProtoMember(1)]
	[Description("商店ID")]
    public int ShopId;
    /// <summary>
    /// 商品顺序
    /// </summary>
	[ProtoMember(2)]
	[Description("商品顺序")]
    public int Index;
    /// <summary>
    /// 物品ID
    /// </summary>
	[ProtoMember(3)]
	[Description("物品ID")]
    public int ItemId;
    /// <summary>
    /// 物品数量
    /// </summary>
	[ProtoMember(4)]
	[Description("物品数量")]
    public int Itemnum;
    /// <summary>
    /// 物品售价
    /// </summary>
	[ProtoMember(5)]
	[Description("物品售价")]
    public Coster Price;
    /// <summary>
    /// 兑换消耗
    /// </summary>
	[ProtoMember(6)]
	[Description("兑换消耗")]
    public ExchangeInfo Expend;
    /// <summary>
    /// 折扣
    /// </summary>
	[ProtoMember(7)]
	[Description("折扣")]
    public int Discount;
    /// <summary>
    /// 单人每日限购
    /// </summary>
	[ProtoMember(8)]
	[Description("单人每日限购")]
    public int BuyDaily;
    /// <summary>
    /// 单人总计限购
    /// </summary>
	[ProtoMember(9)]
	[Description("单人总计限购")]
    public int BuyTotal;
    /// <summary>
    /// Money price, given as a currency type code and an amount.
    /// </summary>
    [ProtoContract]
    public class Coster
    {
        [ProtoMember(1)]
        [Description("")]
        public int MoneyType;
        [ProtoMember(2)]
        [Description("")]
        public int MoneyNum;
        
        public override string ToString()
        {
            // E.g. MoneyType 1 with MoneyNum 200 gives "1:200".
            return MoneyType + ":" + MoneyNum;
        }
    }
    /// <summary>
    /// Exchange cost, given as an item ID and a count.
    /// </summary>
    [ProtoContract]
    public class ExchangeInfo
    {
        [ProtoMember(1)]
        [Description("")]
        public int ItemId;
        [ProtoMember(2)]
        [Description("")]
        public int ItemNum;
        
        public override string ToString()
        {
            // Same colon-joined form with ItemId first, e.g. 1001 and 3 give "1001:3".
            return ItemId + ":" + ItemNum;
        }
    }
}
