using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// Buff 定义
/// </summary>
[ProtoContract]
public class BuffBase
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
    /// 是否显示
    /// </summary>
	[ProtoMember(4)]
	[Description("是否显示")]
    public int Show;
    /// <summary>
    /// 类型
    /// </summary>
	[ProtoMember(5)]
	[Description("类型")]
    public int Type;
    /// <summary>
    /// 影响属性
    /// </summary>
	[ProtoMember(6)]
	[Description("影响属性")]
    public string AttribEffect;
    /// <summary>
    /// 持续时间
    /// </summary>
	[ProtoMember(7)]
	[Description("持续时间")]
    public int Time;
    /// <summary>
    /// 间隔
    /// </summary>
	[ProtoMember(8)]
	[Description("间隔")]
    public int Delta;
    /// <summary>
    /// 千分比
    /// </summary>
	[ProtoMember(9)]
	[Description("千分比")]
    public int Multipy;
    /// <summary>
    /// 加值
    /// </summary>
	[ProtoMember(10)]
	[Description("加值")]
    public int Add;
    /// <summary>
    /// 特效
    /// </summary>
	[ProtoMember(11)]
	[Description("特效")]
    public string Effect;
    /// <summary>
    /// 持续特效
    /// </summary>
	[ProtoMember(12)]
	[Description("持续特效")]
    public string KeepEffect;
    /// <summary>
    /// 结束特效
    /// </summary>
	[ProtoMember(13)]
	[Description("结束特效")]
    public string EndEffect;
    /// <summary>
    /// 附带Buff
    /// </summary>
	[ProtoMember(14)]
	[Description("附带Buff")]
    public int[] WithBuff;
}
