/// <summary>
/// 当前登录玩家的数据
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    /// <summary>
    /// 登录时服务器给的玩家数据, 之后就地修改 (名字, 英雄, 杀人数)
    /// </summary>
    public PlayerData Data { get; private set; }

    /// <summary>
    /// 货币属性, 即 Data.Attrib
    /// </summary>
    public UserAttrib UserAttrib
    {
        get { return Data.Attrib; }
    }

    /// <summary>
    /// 背包, 即 Data.Packages.BackPack
    /// </summary>
    public Package BackPack
    {
        get { return Data.Packages.BackPack; }
    }

    /// <summary>
    /// 保存登录得到的数据并初始化 (背包物品查表)
    /// </summary>
    public void OnPlayerData(PlayerData data)
    {
        Data = data;
        data.Init();
    }

    /// <summary>
    /// 服务器同步的整份属性替换当前属性
    /// </summary>
    public void OnUserAttrib(UserAttrib attrib)
    {
        Data.Attrib = attrib;
    }
}
