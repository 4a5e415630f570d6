/*
 * Defines the protobuf-net message contracts used by the client: classes derived from RequestCmd,
 * reply and sync payloads, and a few plain data records. Each [ProtoMember] number is that field's
 * tag on the wire, so both ends must agree on it, and renumbering or reusing a tag breaks
 * already-encoded data. A Response carries a payload's raw bytes in bin, which Parse<T> or
 * Parse(string) turns into one of these types. Collection fields without an initializer stay null
 * when a message carries no entries for them, so readers should test them before use.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ProtoBuf;
using ProtoBuf.Meta;
using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Generic reply envelope: error and data are text, id and mtype are numbers, and bin holds a
/// serialized payload that is decoded only when a Parse method is called.
/// </summary>
[ProtoContract]
public class Response : RequestCmd, ICommand
{
    [ProtoMember(1)]
    public string error{get; set;}

    [ProtoMember(2)]
    public string data{get; set;}

    [ProtoMember(3)]
    public uint id{get; set;}

    [ProtoMember(4)]
    public Byte[] bin{get; set;}

    [ProtoMember(5)]
    public int mtype = 0;

    /// <summary>
    /// Decodes the whole bin array as T through a fresh MemoryStream on each call, so two calls
    /// yield two separate objects. With bin null it returns default(T), which is null for the reply
    /// classes here, so callers must check the result.
    /// </summary>
    public T Parse<T>()
    {
        if (bin != null)
        {
            MemoryStream ms = new MemoryStream(bin);
            return Serializer.Deserialize<T>(ms);            
        }
        return default(T);
    }

    /// <summary>
    /// Type.GetType needs a resolvable type name; like Parse&lt;T&gt;, null when no payload bytes
    /// arrived.
    /// </summary>
    public object Parse(string name)
    {
        if (bin == null)
            return null;
        Type t = Type.GetType(name);
        MemoryStream ms = new MemoryStream(bin);
        // With a null instance argument the runtime model creates a new object of type t and fills
        // it from the stream; the result comes back as object and must be cast by the caller.
        return RuntimeTypeModel.Default.Deserialize(ms, null, t);
    }
}

/// <summary>
/// Holds one field of each of ten enum types under tags 1 to 10. Each DefaultValue names that
/// enum's None member, and protobuf-net omits a field equal to its declared default, so a member
/// left at None adds nothing to the encoded message.
/// </summary>
[ProtoContract]
public class EnumExportor:ICommand
{
    [ProtoMember(1)]
    [DefaultValue(ERequestTypes.EICommand)]
    public ERequestTypes t1;

    [ProtoMember(2)]
    [DefaultValue(NewMaskType.MT_None)]
    public NewMaskType t2;

    [ProtoMember(3)]
    [DefaultValue(EAttribute.EA_None)]
    public EAttribute t3;

    [ProtoMember(4)]
    [DefaultValue(EMoneyType.EM_None)]
    public EMoneyType t4;

    [ProtoMember(5)]
    [DefaultValue(ItemMainType.IMT_None)]
    public ItemMainType t5;

    [ProtoMember(6)]
    [DefaultValue(ItemSubType.IST_None)]
    public ItemSubType t6;

    [ProtoMember(7)]
    [DefaultValue(RankType.RT_None)]
    public RankType t7;

    [ProtoMember(8)]
    [DefaultValue(TaskType.TT_None)]
    public TaskType t8;

    [ProtoMember(9)]
    [DefaultValue(TaskConditionType.TCT_None)]
    public TaskConditionType t9;

    [ProtoMember(10)]
    [DefaultValue(RedPoint.RP_None)]
    public RedPoint t10;
}


[ProtoContract]
public class RequestCreateAccountCmd: RequestCmd, ICommand
{
    [ProtoMember(1)]
    public string account;
    [ProtoMember(2)]
    public string token;    
    [ProtoMember(3)]
    public string sdk;
    /// <summary>
    /// This constructor always sets sdk to "default"; only account and token come from the caller.
    /// </summary>
    public RequestCreateAccountCmd(string _account, string _token)
    {
        account = _account;
        token = _token;   
        sdk = "default";
    }
}

[ProtoContract]
public class RequestLoginCmd: RequestCmd, ICommand
{
    [ProtoMember(1)]
    public string account;
    [ProtoMember(2)]
    public string token;    
    [ProtoMember(3)]
    public string sdk;
    [ProtoMember(4)]
    public int version;
    [ProtoMember(5)]
    public string platform;

    /// <summary>
    /// version is read from SDKHelper.ClientVersion and platform is the fixed string "android" at
    /// construction time, whatever device the code runs on; the other three fields come from the
    /// arguments.
    /// </summary>
    public RequestLoginCmd(string _account, string _token, string _sdk)
    {
        account = _account;
        token = _token;        
        sdk = _sdk;
        version = SDKHelper.ClientVersion;
        platform = "android";
    }
}

[ProtoContract]
public class LoginReply: ICommand
{
    [ProtoMember(1)]
    // 本次登录的key
    public uint accid;
    [ProtoMember(2)]
    public string token;
    [ProtoMember(3)]
    public long server_time;
    [ProtoMember(4)]
    public int server_zone;
}

[ProtoContract]
public class UpdateInfo: ICommand
{
    [ProtoMember(1)]
    public string tips;
    [ProtoMember(2)]
    public string update_url;
}


[ProtoContract]
public class RequestSelectZoneCmd : RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int zone;
    public RequestSelectZoneCmd(int _zone)
    {
        zone = _zone;
    }
}

[ProtoContract]
public class SelectZoneReply: ICommand
{
    [ProtoMember(1)]
    public string host;
    [ProtoMember(2)]
    public int port;
}

[ProtoContract]
public class FreezeInfo: ICommand
{
    [ProtoMember(1)]
    public long time;
}


[ProtoContract]
public class RequestLoginBaseAppCmd: RequestCmd, ICommand
{
    [ProtoMember(1)]
    public uint accid;
    [ProtoMember(2)]
    public string token;
    /// <summary>
    /// Takes the same accid and token types that LoginReply carries, so a LoginReply's two fields
    /// can be passed straight in.
    /// </summary>
    public RequestLoginBaseAppCmd(uint _accid, string _token)
    {
        accid = _accid;
        token = _token;
    }
}

[ProtoContract]
public class RequestReloginCmd:RequestCmd, ICommand
{
	[ProtoMember(1)]
	public uint accid;
	[ProtoMember(2)]
	public string token;	
	[ProtoMember(3)]
    public int scene_id;

    /// <summary>
    /// Adds scene_id to the accid and token pair of RequestLoginBaseAppCmd; the constructor copies
    /// all three arguments unchanged.
    /// </summary>
    public RequestReloginCmd(uint _accid, string _token, int _scene_id)
	{
		accid = _accid;
		token = _token;
        scene_id = _scene_id;
	}
}

/// <summary>
/// Has no members, so its encoded body is empty and only the message type tells the receiver what
/// is asked.
/// </summary>
[ProtoContract]
public class RequestCreateGuestAccountCmd:RequestCmd, ICommand
{
}

[ProtoContract]
public class CreateGuestAccountReply:ICommand
{
    [ProtoMember(1)]
    public uint accid;
    [ProtoMember(2)]
    public string account;
    [ProtoMember(3)]
    public string token;
}


[ProtoContract]
public class RequestBindGuestAccountCmd:RequestCmd, ICommand
{
	[ProtoMember(1)]
	public string account;
	[ProtoMember(2)]
	public string passToken;
	[ProtoMember(3)]
	public string newAccount;
	[ProtoMember(4)]
	public string newPassToken;
    /// <summary>
    /// The four arguments are copied in declaration order, so swapping two strings at a call site
    /// still compiles but sends the wrong values.
    /// </summary>
    public RequestBindGuestAccountCmd(string _account, string _passToken, string _newAccount, string _newPassToken)
	{
		account = _account;
		passToken = _passToken;
		newAccount = _newAccount;
		newPassToken = _newPassToken;
	}
}

[ProtoContract]
public class RequestSyncTimeStampCmd:RequestCmd, ICommand
{
	[ProtoMember(1)]
	public Int64 client;
	[ProtoMember(2)]
	public Int64 server;
    /// <summary>
    /// Both stamps are taken when the object is built, client from TimeHelper.LocalMSecond and
    /// server from TimeHelper.MSecond, so building it long before sending leaves them stale.
    /// protobuf-net also runs this constructor when decoding, after which the wire values overwrite
    /// both fields.
    /// </summary>
    public RequestSyncTimeStampCmd()
	{
		client = TimeHelper.LocalMSecond();
        server = TimeHelper.MSecond();
	}
}


[ProtoContract]
public class SyncBackpackItemsCmd:RequestCmd, ICommand
{
	/// <summary>
	/// Starts as an empty dictionary so a new instance can be filled without a null check;
	/// protobuf-net encodes it as repeated key and value pairs.
	/// </summary>
	[ProtoMember(1)]
	public Dictionary<int, Item> changes = new Dictionary<int, Item>();
}

[ProtoContract]
public class SellResult:ICommand
{
    [ProtoMember(1)]
    public int money;
    [ProtoMember(2)]
    public int gold;
}

[ProtoContract]
public class RequestSellItemCmd:RequestCmd, ICommand
{
    /// <summary>
    /// Same pattern as SyncBackpackItemsCmd.changes: starts empty and maps an int key to an int
    /// value.
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<int, int> items = new Dictionary<int, int>();
}

[ProtoContract]
public class RewardResult:ICommand
{
    /// <summary>
    /// Neither dictionary has an initializer, so either stays null when the message has no entries
    /// for it.
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<EMoneyType, int> moneys;
    [ProtoMember(2)]
    public Dictionary<int, int> items;
}

[ProtoContract]
public class RequestUseItemCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int key;
    [ProtoMember(2)]
    public int count;
    /// <summary>
    /// count is stored without checks, so zero or negative values reach the wire unchanged.
    /// </summary>
    public RequestUseItemCmd(int _key, int _count)
    {
        key = _key;
        count = _count;
    }
}

//单位属性
public class UnitAttrib : ICommand
{
    /// <summary>
    /// Fifteen SmartInt attributes under tags 1 to 15; Update below copies any subset of them from
    /// another instance by bit mask.
    /// </summary>
    [ProtoMember(1)]
    public SmartInt RangeBonus;
    [ProtoMember(2)]
    public SmartInt FireRate;
    [ProtoMember(3)]
    public SmartInt HPMax;
    [ProtoMember(4)]
    public SmartInt Damage;
    [ProtoMember(5)]
    public SmartInt DamageReduction;
    [ProtoMember(6)]
    public SmartInt Vampire;
    [ProtoMember(7)]
    public SmartInt Critical;
    [ProtoMember(8)]
    public SmartInt CriticalDamage;
    [ProtoMember(9)]
    public SmartInt RevertExp;
    [ProtoMember(10)]
    public SmartInt RevertHP;
    [ProtoMember(11)]
    public SmartInt DamageRelief;
    [ProtoMember(12)]
    public SmartInt InjuryRebound;
    [ProtoMember(13)]
    public SmartInt Scale;
    [ProtoMember(14)]
    public SmartInt MoveSpeed;
    [ProtoMember(15)]
    public SmartInt RotationSpeed;

    /// <summary>
    /// Walks every EAttribute value from EA_None up to but excluding EA_Max and, for each whose bit
    /// (1 &lt;&lt; value) is set in mask, assigns the matching field from attrib; fields whose bits
    /// are clear keep their values. For example, a mask of (1 &lt;&lt; (int)EAttribute.EA_HPMax) |
    /// (1 &lt;&lt; (int)EAttribute.EA_Damage) changes only HPMax and Damage. attrib must be
    /// non-null whenever a listed bit is set.
    /// </summary>
    public void Update(uint mask, UnitAttrib attrib)
    {
        for (EAttribute t = EAttribute.EA_None; t < EAttribute.EA_Max; ++t)
        {
            if ((mask & 1 << (int)t) != 0)
            {
                switch (t)
                {
                    case EAttribute.EA_RangeBonus: RangeBonus = attrib.RangeBonus; break;
                    case EAttribute.EA_FireRate: FireRate = attrib.FireRate; break;
                    case EAttribute.EA_HPMax: HPMax = attrib.HPMax; break;
                    case EAttribute.EA_Damage: Damage = attrib.Damage; break;
                    case EAttribute.EA_DamageReduction : DamageReduction = attrib.DamageReduction; break;
                    case EAttribute.EA_Vampire: Vampire = attrib.Vampire; break;
                    case EAttribute.EA_Critical: Critical = attrib.Critical; break;
                    case EAttribute.EA_CriticalDamage: CriticalDamage = attrib.CriticalDamage; break;
                    case EAttribute.EA_RevertExp: RevertExp = attrib.RevertExp; break;
                    case EAttribute.EA_RevertHP: RevertHP = attrib.RevertHP; break;
                    case EAttribute.EA_DamageRelief: DamageRelief = attrib.DamageRelief; break;
                    case EAttribute.EA_InjuryRebound: InjuryRebound = attrib.InjuryRebound; break;
                    case EAttribute.EA_Scale: Scale = attrib.Scale; break;
                    case EAttribute.EA_MoveSpeed: MoveSpeed = attrib.MoveSpeed; break;
                    case EAttribute.EA_RotationSpeed:RotationSpeed = attrib.RotationSpeed; break;
                    // Reached for a set bit with no case here, EA_None among them; it only logs
                    // through Unity and changes no field.
                    default:Debug.LogError("unknown attrib: " + t); break;
                }
            }
        }
    }
}

// 游戏统计
[ProtoContract]
public class PlayerStatistics : ICommand
{
    [ProtoMember(1)]
    public int new_mask;
    [ProtoMember(2)]
    public int gem_receive_total;
    [ProtoMember(3)]
    public int gem_consume_total;
    [ProtoMember(4)]
    public int gold_receive_total;
    [ProtoMember(5)]
    public int gold_consume_total;
    [ProtoMember(6)]
    public int accumulative_days;
    [ProtoMember(7)]
    public int continuous_days;
    [ProtoMember(8)]
    public long last_restore_strength;
    [ProtoMember(9)]
    public int total_kill;
}
[ProtoContract]
public class HeroDataList : ICommand
{
    [ProtoMember(1)]
    public int hero_id;    
}

[ProtoContract]
public class RequestUpdatePlayerNameCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public string name;
    /// <summary>
    /// The parameterless constructor leaves name null and lets protobuf-net create the object when
    /// decoding; the other one sets name for sending.
    /// </summary>
    public RequestUpdatePlayerNameCmd()
    {
    }

    public RequestUpdatePlayerNameCmd(string _name)
    {
        name = _name;
    }
}



[ProtoContract]
public class SyncPlayerAttribCmd:RequestCmd, ICommand
{
	[ProtoMember(1)]
    public UserAttrib attrib;
}

/// <summary>
/// None of the four dictionaries or the kills list is initialized, so a sender must assign each one
/// it wants encoded; protobuf-net leaves a null collection out of the message.
/// </summary>
[ProtoContract]
public class RequestBattleFinishedCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int level_id;
    [ProtoMember(2)]
    public int rank;
    [ProtoMember(3)]
    public bool is_win;
    [ProtoMember(4)]
    public bool is_best;
    [ProtoMember(5)]
    public bool is_worst;
    [ProtoMember(6)]
    public int value;
    [ProtoMember(7)]
    public int kill;
    [ProtoMember(8)]
    public int hero;
    [ProtoMember(9)]
    public int damage;
    [ProtoMember(10)]
    public Dictionary<int, int> drops;
    [ProtoMember(11)]
    public Dictionary<int, int> up_skills;
    [ProtoMember(12)]
    public Dictionary<int, int> use_skills;
    [ProtoMember(13)]
    public Dictionary<int, int> kill_heros;
    [ProtoMember(14)]
    public List<int> kills;
    [ProtoMember(15)]
    public int is_master;
}

// 选择英雄
[ProtoContract]
public class RequestSelectHeroCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int hero_id;
    /// <summary>
    /// As with RequestUpdatePlayerNameCmd, the empty constructor serves decoding and leaves hero_id
    /// at zero.
    /// </summary>
    public RequestSelectHeroCmd()
    {
    }
    public RequestSelectHeroCmd(int _hero_id)
    {
        hero_id = _hero_id;
    }
}

[ProtoContract]
public class RequestUpdateSkinItemEquipedCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int skin_id;
    [ProtoMember(2)]
    public bool equiped;
    public RequestUpdateSkinItemEquipedCmd()
    {
    }
    public RequestUpdateSkinItemEquipedCmd(int _skin_id, bool _equiped)
    {
        skin_id = _skin_id;
        equiped = _equiped;
    }
}

[ProtoContract]
public class RedPointInfo:ICommand
{
    [ProtoMember(1)]
    public ulong mask;
    /// <summary>
    /// Tests the bit for rp by shifting 1 left by rp's numeric value: for a RedPoint whose value is
    /// 3 it checks mask &amp; 8, and returns true when that bit is set.
    /// </summary>
    public bool CheckRedPoint(RedPoint rp)
    {
        return ((long)mask & (1 << (int)rp)) != 0;
    }
}

[ProtoContract]
public class RequestRedPointInfoCmd:RequestCmd, ICommand
{
}

[ProtoContract]
public class ReceiveNoticeFromServerCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public string notice;
    [ProtoMember(2)]
    public int delay;
    [ProtoMember(3)]
    public int number;
}

// rank
[ProtoContract]
public class RankItemData:ICommand
{
    [ProtoMember(1)]
    public uint key;
    [ProtoMember(2)]
    public string name;
    [ProtoMember(3)]
    public int value;
}

[ProtoContract]
public class RankItemList:ICommand
{
    [ProtoMember(1)]
    public RankType type;
    [ProtoMember(2)]
    public List<RankItemData> List;
}

[ProtoContract]
public class RankItemDataList:ICommand
{
    [ProtoMember(1)]
    public int page;
    [ProtoMember(2)]
    public int total_page;
    [ProtoMember(3)]
    public RankItemList page_data;
    [ProtoMember(4)]
    public int self_rank;
}

[ProtoContract]
public class RequestRankDataListCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public RankType type;
    [ProtoMember(2)]
    public int page;
    /// <summary>
    /// per_page starts at 10, and because its DefaultValue is also 10, protobuf-net leaves it off
    /// the wire at that value, so a receiver must treat a missing per_page as 10. The constructor
    /// sets only type and page.
    /// </summary>
    [ProtoMember(3)]
    [DefaultValue(10)]
    public int per_page = 10;
    public RequestRankDataListCmd(RankType _type, int _page)
    {
        type = _type;
        page = _page;
    }
}

// scene
[ProtoContract]
public class SceneCommonData:ICommand
{
    [ProtoMember(1)]
    public uint id;
    [ProtoMember(2)]
    public int unit_id;
    [ProtoMember(3)]
    public int skin_id;
    [ProtoMember(4)]
    public string name;
    [ProtoMember(5)]
    public int level;
}

[ProtoContract]
public class SceneUnitData:ICommand
{
    /// <summary>
    /// Wraps a single SceneCommonData; common is null if the sender left it unset.
    /// </summary>
    [ProtoMember(1)]
    public SceneCommonData common;
}

[ProtoContract]
public class Position:ICommand
{
    [ProtoMember(1)]
    public float x;
    [ProtoMember(2)]
    public float y;
    [ProtoMember(3)]
    public float z;

    /// <summary>
    /// The empty constructor lets protobuf-net create the object before filling x, y and z from the
    /// wire.
    /// </summary>
    public Position()
    {
    }

    /// <summary>
    /// Copies a Unity Vector3 component by component; Vec3 below builds a new one from the same
    /// floats, so a round trip keeps the three values exactly.
    /// </summary>
    public Position(Vector3 dst)
    {
        x = dst.x;
        y = dst.y;
        z = dst.z;
    }

    public Vector3 Vec3()
    {
        return new Vector3(x, y, z);
    }
}

[ProtoContract]
public class AddPlayersToSceneCmd:RequestCmd, ICommand
{
    /// <summary>
    /// No initializer, so list is null when the message names no units.
    /// </summary>
    [ProtoMember(1)]
    public List<SceneUnitData> list;
}

[ProtoContract]
public class RemovePlayerFromSceneCmd:RequestCmd, ICommand
{
    /// <summary>
    /// key is a uint, the same type as SceneCommonData.id.
    /// </summary>
    [ProtoMember(1)]
    public uint key;
}

[ProtoContract]
public class NotifyChangeSceneCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int scene_id;
    /// <summary>
    /// pos is a nested Position message and is null if the sender left it unset.
    /// </summary>
    [ProtoMember(2)]
    public Position pos;
    [ProtoMember(3)]
    public float dir;//角度值
}

/// <summary>
/// Has no members; the message type alone carries its meaning.
/// </summary>
[ProtoContract]
public class NotifySceneLoadFinishedCmd:RequestCmd, ICommand
{

}






[ProtoContract]
public class RequestBackMainCityCmd:RequestCmd, ICommand
{
}

// 商店数据
[ProtoContract]
public class ShopItem : ICommand
{
    [ProtoMember(1)]
    public int shop_item;
    [ProtoMember(2)]
    public int count;
    [ProtoMember(3)]
    public int total;
}

[ProtoContract]
public class ShopData : ICommand
{
    [ProtoMember(1)]
    public int shop_id;
    [ProtoMember(2)]
    public List<ShopItem> list;
    [ProtoMember(3)]
    public long reset_time;
    [ProtoMember(4)]
    public long reflush_time;
    [ProtoMember(5)]
    public int reflush_num;
}

[ProtoContract]
public class ShopList:ICommand
{
    [ProtoMember(1)]
    public List<ShopData> shops;
}

// 请求某个商店的最新数据
[ProtoContract]
public class RequestShopDataCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int shop_id;
    public RequestShopDataCmd(int shopId)
    {
        shop_id = shopId;
    }
}

// 请求刷新某个商店
[ProtoContract]
public class RequestReflushShopDataCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int shop_id;
    public RequestReflushShopDataCmd(int shopId)
    {
        shop_id = shopId;
    }
}

// 请求购买某商店的某个item
[ProtoContract]
public class RequestBuyShopItemCmd:RequestCmd, ICommand
{
    [ProtoMember(1)]
    public int shop_id;
    [ProtoMember(2)]
    public int shop_item;
    [ProtoMember(3)]
    public int count;
    /// <summary>
    /// The empty constructor leaves shop_id, shop_item and count at zero; the three-argument one
    /// copies them in declaration order.
    /// </summary>
    public RequestBuyShopItemCmd()
    {
    }
    public RequestBuyShopItemCmd(int _shop_id, int _shop_item, int _count)
    {
        shop_id = _shop_id;
        shop_item = _shop_item;
        count = _count;
    }
}


// 任务数据
[ProtoContract]
public class TaskData:ICommand
{
    [ProtoMember(1)]
    public int id;
    [ProtoMember(2)]
    public TaskState state;
    [ProtoMember(3)]
    public int fin_num;
    [ProtoMember(4)]
    public int value;
}

[ProtoContract]
public class TaskListData:ICommand
{
    [ProtoMember(1)]
    public long last_reset;
    /// <summary>
    /// dailys has no initializer, so it is null when the message lists no tasks.
    /// </summary>
    [ProtoMember(2)]
    public List<TaskData> dailys;
    [ProtoMember(3)]
    public int FinTaskNum;
    [ProtoMember(4)]
    public bool IsPickupReward;
    [ProtoMember(5)]
    public int TaskRstCount;
    [ProtoMember(6)]
    public int GotTaskNum;
}

// 请求所有的任务数据
[ProtoContract]
public class RequestTaskListDataCmd:RequestCmd, ICommand
{

}

// 任务条件达成后通知客户端某个任务已经完成
[ProtoContract]
public class NotifyTaskFinishedCmd:RequestCmd, ICommand
{
    /// <summary>
    /// data is a nested TaskData and is null if the sender left it unset.
    /// </summary>
    [ProtoMember(1)]
    public TaskData data;
}

//玩家请求领取活跃奖励
[ProtoContract]
public class RequestPickupTaskRewardCmd: RequestCmd,ICommand
{
    [ProtoMember(1)]
    public int id;
    public RequestPickupTaskRewardCmd(int id)
    {
        this.id = id;
    }
}
//玩家请求重置每日任务
[ProtoContract]
public class RequestResetDailyTaskCmd : RequestCmd,ICommand
{
    [ProtoMember(1)]
    public int id;
    public RequestResetDailyTaskCmd(int id)
    {
        this.id = id;
    }
}

/// <summary>
/// 战斗数据
/// </summary>
[ProtoContract]
public class RankData
{    
    /// <summary>
    /// Unlike most types here, RankData does not implement ICommand; it is a plain protobuf record.
    /// </summary>
    [ProtoMember(1)]
    public uint ID;
    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public int Fraction;
    [ProtoMember(4)]
    public int KillerCount;
    [ProtoMember(5)]
    public int Team;
};

// 战斗英雄状态同步
[ProtoContract]
public struct State
{
    /// <summary>
    /// A value type, so assigning or passing a State copies all its fields. Tag 8 is unused, so the
    /// tags run 1 to 7 and then 9 to 15; a new field needs a number not already taken.
    /// </summary>
    [ProtoMember(1)]
    public double TimeStamp;
    [ProtoMember(2)]
    public float PosX;
    [ProtoMember(3)]
    public float PosY;
    [ProtoMember(4)]
    public float PosZ;
    [ProtoMember(5)]
    public float RotY;
    [ProtoMember(6)]
    public int Layer1;
    [ProtoMember(7)]
    public int Layer2;
    [ProtoMember(9)]
    public float VelocityX;
    [ProtoMember(10)]
    public float VelocityZ;
    [ProtoMember(11)]
    public float MoveSpeed;
    [ProtoMember(12)]
    public float AttackSpeed;
    [ProtoMember(13)]
    public bool Dead;
    [ProtoMember(14)]
    public int MinHP;
    [ProtoMember(15)]
    public int MaxHP;

    /// <summary>
    /// Pos and Rot have no ProtoMember, so they are not encoded; each read builds a new value from
    /// the stored fields.
    /// </summary>
    public Vector3 Pos
    {
        get { return new Vector3(PosX, PosY, PosZ); }
    }

    public Quaternion Rot
    {
        // Builds a yaw-only rotation: Quaternion.Euler takes degrees, so RotY 90 gives a 90-degree
        // turn about the Y axis with no pitch or roll.
        get { return Quaternion.Euler(0, RotY, 0); }
    }
};

[ProtoContract]
public class KillerData
{
    [ProtoMember(1)]
    public string AttackerName;

    [ProtoMember(2)]
    public string DeadName;

    /// <summary>
    /// The empty constructor lets protobuf-net create instances; the two-argument one fills both
    /// names.
    /// </summary>
    public KillerData() { }
    public KillerData(string attackerName, string deadName)
    {
        this.AttackerName = attackerName;
        this.DeadName = deadName;
    }
};
