using System.ComponentModel;
using ProtoBuf;
/// <summary>
/// Protobuf row holding one candidate random name, keyed by ID.
/// </summary>
[ProtoContract]
public class RandomName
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
}
