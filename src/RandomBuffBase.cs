using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 道具BUFF随机库
/// </summary>
[ProtoContract]
public class RandomBuffBase
{
    /// <summary>
    /// ID
    /// </summary>
	[ProtoMember(1)]
	[Description("ID")]
    public int ID;
    /// <summary>
    /// 类型
    /// </summary>
	[ProtoMember(2)]
	[Description("类型")]
    public int Type;
    /// <summary>
    /// 权重
    /// </summary>
	[ProtoMember(3)]
	[Description("权重")]
    public int Random;
    /// <summary>
    /// 预设体
    /// </summary>
	[ProtoMember(4)]
	[Description("预设体")]
    public string Preafab;
}
