/*
 * Defines the protobuf player record: account id, name, kill total, numeric attributes, item
 * packages and selected hero. Init passes on to the packages and then to the items.
 */
using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 主角数据
/// </summary>
[ProtoContract]
public class PlayerData : ICommand
{
    public void Init()
    {
        Packages.Init();
    }

    [ProtoMember(1), Description("账户ID")]
    public uint Accid;

    [ProtoMember(2), Description("玩家名")]
    public string Name;

    /// <summary>
    /// ProtoMember tags, not declaration order, identify fields in saved data, so TotalKill keeps
    /// tag 6.
    /// </summary>
    [ProtoMember(6), Description("累计杀人数")]
    public int TotalKill;

    [ProtoMember(3), Description("属性")]
    public UserAttrib Attrib = new UserAttrib();

    [ProtoMember(4), Description("背包")]
    public Packages Packages = new Packages();

    [ProtoMember(5), Description("当前选择的英雄(职业)")]
    public int SelectHero = 1000;
}

[ProtoContract]
public class UserAttrib : ICommand
{
    [ProtoMember(1)]
    public SmartInt Gold;
    [ProtoMember(2)]
    public SmartInt Gem;
    [ProtoMember(3)]
    public SmartInt Strength;
    [ProtoMember(4)]
    public SmartInt Score;
}
