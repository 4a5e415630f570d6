using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 商店表
/// </summary>
[ProtoContract]
public class ShopBase
{
    /// <summary>
    /// 商店类型
    /// </summary>
	[ProtoMember(1)]
	[Description("商店类型")]
    public int Id;
    /// <summary>
    /// 商店名称
    /// </summary>
	[ProtoMember(2)]
	[Description("商店名称")]
    public string ShopName;
    /// <summary>
    /// 资源名称
    /// </summary>
	[ProtoMember(3)]
	[Description("资源名称")]
    public string Resource;
    /// <summary>
    /// 显示货物限制个数
    /// </summary>
	[ProtoMember(4)]
	[Description("显示货物限制个数")]
    public int DisplayLimit;
    /// <summary>
    /// 重置时间
    /// </summary>
	[ProtoMember(5)]
	[Description("重置时间")]
    public int[] ResetTime;
    /// <summary>
    /// 重置价格
    /// </summary>
	[ProtoMember(6)]
	[Description("重置价格")]
    public int[] ResetCost;
}
