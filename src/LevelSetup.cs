using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Protobuf row for one level or match setup. Each reward field is an array of RewardInfo, and a
/// field with no entries in the data stays null rather than becoming an empty array, so callers
/// must check for null.
/// </summary>
[ProtoContract]
public class LevelSetup
{
    /// <summary>
    /// 编号
    /// </summary>
	[ProtoMember(1)]
	[Description("编号")]
    public int ID;
    /// <summary>
    /// 类型
    /// </summary>
	[ProtoMember(2)]
	[Description("类型")]
    public int Type;
    /// <summary>
    /// 名称
    /// </summary>
	[ProtoMember(3)]
	[Description("名称")]
    public string Name;
    /// <summary>
    /// 描述
    /// </summary>
	[ProtoMember(4)]
	[Description("描述")]
    public string Desc;
    /// <summary>
    /// 图标
    /// </summary>
	[ProtoMember(5)]
	[Description("图标")]
    public string Icon;
    /// <summary>
    /// 场景
    /// </summary>
	[ProtoMember(6)]
	[Description("场景")]
    public string Scene;
    /// <summary>
    /// 副本时间
    /// </summary>
	[ProtoMember(7)]
	[Description("副本时间")]
    public int LimitTime;
    /// <summary>
    /// 复活时间
    /// </summary>
	[ProtoMember(8)]
	[Description("复活时间")]
    public int RevivalTime;
    /// <summary>
    /// 玩家数量
    /// </summary>
	[ProtoMember(9)]
	[Description("玩家数量")]
    public int PlayerCount;
    /// <summary>
    /// 完成比赛奖励
    /// </summary>
	[ProtoMember(10)]
	[Description("完成比赛奖励")]
    public RewardInfo[] FinishReward;
    /// <summary>
    /// 第一名额外奖励
    /// </summary>
	[ProtoMember(11)]
	[Description("第一名额外奖励")]
    public RewardInfo[] FirstReward;
    /// <summary>
    /// 团队胜利奖励
    /// </summary>
	[ProtoMember(12)]
	[Description("团队胜利奖励")]
    public RewardInfo[] TeamVictoryReward;
    /// <summary>
    /// 团队胜利最优
    /// </summary>
	[ProtoMember(13)]
	[Description("团队胜利最优")]
    public RewardInfo[] TeamBestReward;
    /// <summary>
    /// 团队失败奖励
    /// </summary>
	[ProtoMember(14)]
	[Description("团队失败奖励")]
    public RewardInfo[] TeamLoseReward;
    /// <summary>
    /// 团队最差惩罚
    /// </summary>
	[ProtoMember(15)]
	[Description("团队最差惩罚")]
    public RewardInfo[] TeamWorstPenalty;
    /// <summary>
    /// 背景音乐
    /// </summary>
	[ProtoMember(16)]
	[Description("背景音乐")]
    public string BackgroundMusic;
    /// <summary>
    /// 辅助瞄准
    /// </summary>
	[ProtoMember(17)]
	[Description("辅助瞄准")]
    public int AuxiliaryAiming;
    /// <summary>
    /// 扇形距离
    /// </summary>
	[ProtoMember(18)]
	[Description("扇形距离")]
    public int ShieldArea;
    /// <summary>
    /// 扇形角度
    /// </summary>
	[ProtoMember(19)]
	[Description("扇形角度")]
    public int Angle;
    /// <summary>
    /// One reward entry. Key holds a money type or an item id, which one depending on Type. Min and
    /// Max give the range of the reward amount.
    /// </summary>
    [ProtoContract]
    public class RewardInfo
    {
        [ProtoMember(1)]
        [Description("")]
        public int Type;
        /// <summary>
        /// MoneyType & ItemId
        /// </summary>
        [ProtoMember(2)]
        [Description("MoneyType & ItemId")]
        public int Key;
        [ProtoMember(3)]
        [Description("")]
        public int Min;
        [ProtoMember(4)]
        [Description("")]
        public int Max;
        
        /// <summary>
        /// Formats as "type:key:min:max", for example "1:2:10:20".
        /// </summary>
        public override string ToString()
        {
            return Type + ":" + Key + ":" + Min + ":" + Max;
        }
    }
}
