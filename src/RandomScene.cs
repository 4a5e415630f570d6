using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Protobuf row listing the scene ids for each game mode. Each array stays null when the data gives
/// no entries for that mode.
/// </summary>
[ProtoContract]
public class RandomScene
{
    /// <summary>
    /// 类型
    /// </summary>
	[ProtoMember(1)]
	[Description("类型")]
    public int ID;
    /// <summary>
    /// 名称
    /// </summary>
	[ProtoMember(2)]
	[Description("名称")]
    public string Name;
    /// <summary>
    /// 在线大乱斗
    /// </summary>
	[ProtoMember(3)]
	[Description("在线大乱斗")]
    public int[] ScenesOnlineTurbulence;
    /// <summary>
    /// 限时赛
    /// </summary>
	[ProtoMember(4)]
	[Description("限时赛")]
    public int[] ScenesTimeLimit;
    /// <summary>
    /// 离线练习
    /// </summary>
	[ProtoMember(5)]
	[Description("离线练习")]
    public int[] ScenesOfflinePractice;
    /// <summary>
    /// 组队赛
    /// </summary>
	[ProtoMember(6)]
	[Description("组队赛")]
    public int[] ScenesTeamRace;
    /// <summary>
    /// 解锁条件
    /// </summary>
	[ProtoMember(7)]
	[Description("解锁条件")]
    public int KillerLimit;
}
