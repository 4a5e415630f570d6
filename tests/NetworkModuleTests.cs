using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// NetworkModule (beside a MainScript whose boot Start is left out, with a WindowRoot for the push handlers' window
/// refresh) against the game server stand-in on loopback.
/// </summary>
public class NetworkModuleTests : IDisposable
{
    private GameServer mServer = new GameServer();
    private NetworkModule mNet;

    public NetworkModuleTests()
    {
        EngineLoop.Reset();
        mServer.Start(0);
        GameObject main = new GameObject("MainScript");
        main.AddComponent<MainScript>().enabled = false;
        mNet = main.AddComponent<NetworkModule>();
        WindowRoot root = new GameObject("WindowRoot").AddComponent<WindowRoot>();
        root.UI = root.transform;
        Assert.Null(Wait<string>(done => mNet.Connect("127.0.0.1", mServer.Port, done)));
        Assert.True(mNet.Connected);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        mServer.Stop();
    }

    /// <summary>Runs frames until the callback has run; gives what it got.</summary>
    private static T Wait<T>(Action<Action<T>> call)
    {
        bool done = false;
        T result = default(T);
        call(x => { result = x; done = true; });
        Assert.True(EngineLoop.RunUntil(() => done, 5000));
        return result;
    }

    private KeyValuePair<string, T> Request<T>(RequestCmd cmd) where T : ICommand
    {
        return Wait<KeyValuePair<string, T>>(done => mNet.Request<T>(cmd, (err, reply) => done(new KeyValuePair<string, T>(err, reply))));
    }

    private KeyValuePair<string, PlayerData> Login(string account, string password, string sdk = "default|Main")
    {
        return Wait<KeyValuePair<string, PlayerData>>(done => mNet.Login(account, password, sdk, (err, data) => done(new KeyValuePair<string, PlayerData>(err, data))));
    }

    /// <summary>Registers and logs in, as RegisterWnd does.</summary>
    private PlayerData SignUp(string account)
    {
        Assert.Null(Wait<string>(done => mNet.Create(account, "secret", done)));
        KeyValuePair<string, PlayerData> login = Login(account, "secret");
        Assert.Null(login.Key);
        Singleton<PlayerDataManager>.Instance.OnPlayerData(login.Value);
        return login.Value;
    }

    [Fact]
    public void RegisterThenLoginGivesThePlayersData()
    {
        PlayerData data = SignUp("alice");

        Assert.True(data.Accid > 0);
        Assert.Equal(1000, (int)data.Attrib.Gold);
        Assert.Equal(100, (int)data.Attrib.Gem);
        Assert.Equal(1000, data.SelectHero);
        Assert.Empty(data.Packages.BackPack.Items);
        Assert.True(string.IsNullOrEmpty(data.Name));
    }

    [Fact]
    public void ATakenNameOrAWrongPasswordIsRefusedWithText()
    {
        SignUp("bob");

        Assert.Equal("账号已存在", Wait<string>(done => mNet.Create("bob", "other", done)));
        KeyValuePair<string, PlayerData> login = Login("bob", "wrong");
        Assert.Equal("账号或密码错误", login.Key);
        Assert.Null(login.Value);
    }

    [Fact]
    public void AU8SignInIsTakenByItsUserIdAndKeepsItsPlayer()
    {
        KeyValuePair<string, PlayerData> first = Login("u8-42", "token1", "U8|Main");
        KeyValuePair<string, PlayerData> again = Login("u8-42", "token2", "U8|Main");

        Assert.Null(first.Key);
        Assert.Equal(first.Value.Accid, again.Value.Accid);
        Assert.Equal("账号或密码错误", Login("u8-42", "token1").Key);
    }

    [Fact]
    public void EachRequestInFlightGetsItsOwnReply()
    {
        SignUp("carol");
        RankType first = RankType.RT_None, second = RankType.RT_None;
        mNet.Request<RankItemDataList>(new RequestRankDataListCmd(RankType.RT_Xianshi, 0), (err, list) => first = list.page_data.type);
        mNet.Request<RankItemDataList>(new RequestRankDataListCmd(RankType.RT_Lixian, 0), (err, list) => second = list.page_data.type);

        Assert.True(EngineLoop.RunUntil(() => first != RankType.RT_None && second != RankType.RT_None, 5000));
        Assert.Equal(RankType.RT_Xianshi, first);
        Assert.Equal(RankType.RT_Lixian, second);
    }

    [Fact]
    public void APushReachesAHandlerRegisteredTwiceOnce()
    {
        SignUp("dave");
        List<int> golds = new List<int>();
        Action<SyncPlayerAttribCmd> handler = cmd => golds.Add(cmd.attrib.Gold);
        mNet.Register(handler);
        mNet.Register(handler);

        Assert.Null(Request<Response>(new RequestBuyShopItemCmd(1, 0, 1)).Key);
        EngineLoop.Run(5);

        Assert.Equal(new[] { 500 }, golds);
    }

    [Fact]
    public void BuyingPaysAndAddsTheSkinAndEquippingTakesOffTheOneWornInItsSlot()
    {
        SignUp("erin");
        Package backPack = Singleton<PlayerDataManager>.Instance.BackPack;

        Assert.Null(Request<Response>(new RequestBuyShopItemCmd(1, 0, 1)).Key);
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd(1, 1, 1)).Key);
        Assert.Equal("已拥有该物品", Request<Response>(new RequestBuyShopItemCmd(1, 1, 1)).Key);
        Assert.Equal(500, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gold);
        Assert.Equal(40, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gem);
        Item first = backPack.FindItemWaitBase(2001);
        Item second = backPack.FindItemWaitBase(2002);
        Assert.Equal("疾风", first.ItemBase.Name);

        Assert.Null(Request<Response>(new RequestUpdateSkinItemEquipedCmd(first.Key, true)).Key);
        Assert.Equal(first.Key, backPack.FindEquipItemWaitSub(2).Key);
        Assert.Null(Request<Response>(new RequestUpdateSkinItemEquipedCmd(second.Key, true)).Key);

        Assert.Equal(2002, backPack.FindEquipItemWaitSub(2).BaseID);
        Assert.Single(backPack.FindEquipItems());
    }

    [Fact]
    public void BuildingASkinUsesUpItsFragments()
    {
        SignUp("fay");
        Package backPack = Singleton<PlayerDataManager>.Instance.BackPack;

        Assert.Null(Request<Response>(new RequestBuyShopItemCmd(3, 0, 1)).Key);
        Assert.Equal("材料不足", Request<Response>(new RequestBuyShopItemCmd(3, 1, 1)).Key);
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd(3, 0, 1)).Key);
        Assert.Equal(10, backPack.FindItemCountWaitBase(3001));
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd(3, 1, 1)).Key);

        Assert.Null(backPack.FindItemWaitBase(3001));
        Assert.Equal(1, backPack.FindItemCountWaitBase(2001));
        Assert.Equal(800, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gold);
    }

    [Fact]
    public void ABattleGivesItsRewardCountsForTheRankingAndFinishesTasksToClaim()
    {
        uint accid = SignUp("frank").Accid;
        RequestBattleFinishedCmd battle = new RequestBattleFinishedCmd();
        battle.level_id = 6001;
        battle.rank = 1;
        battle.kill = 5;
        battle.is_master = 1;

        KeyValuePair<string, RewardResult> reward = Request<RewardResult>(battle);
        Assert.Equal(50, reward.Value.moneys[EMoneyType.EM_Gold]);
        Assert.Equal(5, reward.Value.moneys[EMoneyType.EM_Gem]);
        RankItemDataList ranks = Request<RankItemDataList>(new RequestRankDataListCmd(RankType.RT_Lixian, 0)).Value;
        Assert.Equal(1, ranks.self_rank);
        Assert.Equal(accid, ranks.page_data.List[0].key);
        Assert.Equal(1, ranks.page_data.List[0].value);
        Assert.True(Request<RedPointInfo>(new RequestRedPointInfoCmd()).Value.CheckRedPoint(RedPoint.RP_Task));

        List<TaskData> tasks = Request<TaskListData>(new RequestTaskListDataCmd()).Value.dailys;
        Assert.Equal(TaskState.TS_Finished, tasks.Find(x => x.id == 1).state);
        Assert.Equal(TaskState.TS_Finished, tasks.Find(x => x.id == 2).state);
        Assert.Equal(1, tasks.Find(x => x.id == 3).value);
        Assert.Equal("任务尚未完成", Request<Response>(new RequestPickupTaskRewardCmd(3)).Key);
        Assert.Null(Request<Response>(new RequestPickupTaskRewardCmd(1)).Key);
        Assert.Equal("任务不存在", Request<Response>(new RequestPickupTaskRewardCmd(1)).Key);
        Assert.Equal(1000 + 50 + 100, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gold);
    }

    [Fact]
    public void ATaskResetIsFreeThenPaidUpToTheDailyCap()
    {
        SignUp("grace");
        Request<TaskListData>(new RequestTaskListDataCmd());

        Assert.Equal(3, Request<TaskData>(new RequestResetDailyTaskCmd(3)).Value.id);
        Assert.Equal(100, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gem);
        Assert.Null(Request<TaskData>(new RequestResetDailyTaskCmd(3)).Key);
        Assert.Null(Request<TaskData>(new RequestResetDailyTaskCmd(3)).Key);
        Assert.Equal(80, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gem);
        Assert.Equal("今日重置次数已经达到上限", Request<TaskData>(new RequestResetDailyTaskCmd(3)).Key);
        Assert.Equal(3, Request<TaskListData>(new RequestTaskListDataCmd()).Value.TaskRstCount);
    }

    [Fact]
    public void ALoginsItemsGetTheirRowsAndLaterPushesChangeTheNewBackpack()
    {
        SignUp("henry");
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd((int)EShopType.Gem, 0, 1)).Key);
        Assert.Null(Request<Response>(new RequestUpdateSkinItemEquipedCmd(Singleton<PlayerDataManager>.Instance.BackPack.FindItemWaitBase(2001).Key, true)).Key);
        Package before = Singleton<PlayerDataManager>.Instance.BackPack;

        // The next login's data carries the worn skin; OnPlayerData looks its row up, as DecorationWnd needs.
        Singleton<PlayerDataManager>.Instance.OnPlayerData(Login("henry", "secret").Value);
        Package backPack = Singleton<PlayerDataManager>.Instance.BackPack;
        Assert.NotSame(before, backPack);
        Assert.Equal("疾风", backPack.FindEquipItemWaitSub(2).ItemBase.Name);

        // Pushes (PackageHandler, registered at login) go to the data of the latest login.
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd((int)EShopType.Fragment, 0, 1)).Key);
        Assert.Equal(5, backPack.FindItemCountWaitBase(3001));
        Assert.Equal(0, before.FindItemCountWaitBase(3001));
    }
}
