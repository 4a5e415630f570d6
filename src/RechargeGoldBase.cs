using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 充值金币
/// </summary>
[ProtoContract]
public class RechargeGoldBase
{
    /// <summary>
    /// ID
    /// </summary>
	[ProtoMember(1)]
	[Description("ID")]
    public int ID;
    /// <summary>
    /// 名称
    /// </summary>
	[ProtoMember(2)]
	[Description("名称")]
    public string Name;
    /// <summary>
    /// 图标
    /// </summary>
	[ProtoMember(3)]
	[Description("图标")]
    public string Icon;
    /// <summary>
    /// 价格
    /// </summary>
	[ProtoMember(4)]
	[Description("价格")]
    public int Price;
    /// <summary>
    /// 金币
    /// </summary>
	[ProtoMember(5)]
	[Description("金币")]
    public int Gold;
}
