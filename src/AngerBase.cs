using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 愤怒加成: 按血量百分比
/// </summary>
[ProtoContract]
public class AngerBase
{
    /// <summary>
    /// 血量百分比
    /// </summary>
	[ProtoMember(1)]
	[Description("血量百分比")]
    public int ID;
    /// <summary>
    /// 伤害加成千分比
    /// </summary>
	[ProtoMember(2)]
	[Description("伤害加成千分比")]
    public int Percentum;
}
