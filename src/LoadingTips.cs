using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Protobuf row for one loading-screen tip, keyed by ID.
/// </summary>
[ProtoContract]
public class LoadingTips
{
    /// <summary>
    /// ID
    /// </summary>
	[ProtoMember(1)]
	[Description("ID")]
    public int ID;
    /// <summary>
    /// 提示
    /// </summary>
	[ProtoMember(2)]
	[Description("提示")]
    public string Tip;
}
