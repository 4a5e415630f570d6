/*
 * Declares a protobuf-serialized row of assorted game settings. It holds scalar tuning values and
 * int arrays. It also nests four records: starting money, activity task, task counts and task
 * reset cost. Each record formats itself as its fields joined by colons in tag order.
 */
using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Tags 9 to 12 hold nested messages rather than plain numbers. Their contents are numbered from 1
/// inside each nested class.
/// </summary>
[ProtoContract]
public class MixBase
{
    /// <summary>
    /// ID
    /// </summary>
	[ProtoMember(1)]
	[Description("ID")]
    public int ID;
    /// <summary>
    /// 鹰眼距离
    /// </summary>
	[ProtoMember(2)]
	[Description("鹰眼距离")]
    public int EagleEye;
    /// <summary>
    /// 举盾
    /// </summary>
	[ProtoMember(3)]
	[Description("举盾")]
    public int ForShield;
    /// <summary>
    /// 随机道具经验
    /// </summary>
	[ProtoMember(4)]
	[Description("随机道具经验")]
    public int RandomExp;
    /// <summary>
    /// 随机道具血量
    /// </summary>
	[ProtoMember(5)]
	[Description("随机道具血量")]
    public int RandomHP;
    /// <summary>
    /// 分数
    /// </summary>
	[ProtoMember(6)]
	[Description("分数")]
    public int RandomFraction;
    /// <summary>
    /// 血量分段
    /// </summary>
	[ProtoMember(7)]
	[Description("血量分段")]
    public int HPSegmented;
    /// <summary>
    /// 穿墙术冲击力
    /// </summary>
	[ProtoMember(8)]
	[Description("穿墙术冲击力")]
    public int[] ThroughWall;
    /// <summary>
    /// 初始财富
    /// </summary>
	[ProtoMember(9)]
	[Description("初始财富")]
    public Money Initialmoney;
    /// <summary>
    /// 活跃度任务
    /// </summary>
	[ProtoMember(10)]
	[Description("活跃度任务")]
    public TaskInfo ActiveTask;
    /// <summary>
    /// 任务次数
    /// </summary>
	[ProtoMember(11)]
	[Description("任务次数")]
    public TaskCountInfo TaskConfig;
    /// <summary>
    /// 任务重置消耗
    /// </summary>
	[ProtoMember(12)]
	[Description("任务重置消耗")]
    public RstCost TaskRstCost;
    /// <summary>
    /// 连射技能额外系数
    /// </summary>
	[ProtoMember(13)]
	[Description("连射技能额外系数")]
    public int[] BurstCoefficient;
    /// <summary>
    /// Holds a task finish count together with a gem amount.
    /// </summary>
    [ProtoContract]
    public class TaskInfo
    {
        [ProtoMember(1)]
        [Description("")]
        public int FinCount;
        [ProtoMember(2)]
        [Description("")]
        public int Gem;
        
        public override string ToString()
        {
            // Prints FinCount then Gem, e.g. 3 and 50 give "3:50".
            return FinCount + ":" + Gem;
        }
    }
    /// <summary>
    /// Starting wealth, split into gems and gold.
    /// </summary>
    [ProtoContract]
    public class Money
    {
        [ProtoMember(1)]
        [Description("")]
        public int Gem;
        [ProtoMember(2)]
        [Description("")]
        public int Gold;
        
        public override string ToString()
        {
            // Gem comes first, e.g. 10 gems and 500 gold give "10:500".
            return Gem + ":" + Gold;
        }
    }
    /// <summary>
    /// Four task-count values, kept and printed in tag order.
    /// </summary>
    [ProtoContract]
    public class TaskCountInfo
    {
        [ProtoMember(1)]
        [Description("")]
        public int Free;
        [ProtoMember(2)]
        [Description("")]
        public int Total;
        [ProtoMember(3)]
        [Description("")]
        public int GotNum;
        [ProtoMember(4)]
        [Description("")]
        public int TotalGot;
        
        public override string ToString()
        {
            // E.g. Free 2, Total 5, GotNum 1, TotalGot 3 give "2:5:1:3".
            return Free + ":" + Total + ":" + GotNum + ":" + TotalGot;
        }
    }
    /// <summary>
    /// Task reset cost as a money type code and an amount.
    /// </summary>
    [ProtoContract]
    public class RstCost
    {
        [ProtoMember(1)]
        [Description("")]
        public int MoneyType;
        [ProtoMember(2)]
        [Description("")]
        public int MoneyNum;
        
        public override string ToString()
        {
            // Prints type then amount, e.g. type 1 costing 20 gives "1:20".
            return MoneyType + ":" + MoneyNum;
        }
    }
}
