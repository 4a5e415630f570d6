/*
 * Checks NetworkModule against a GameServer built fresh for each test and stopped in Dispose; the
 * client connects on whatever port mServer.Port reports. Replies and pushes only arrive while
 * EngineLoop runs frames, so Wait turns each callback into a return value by running frames until
 * it fires. Request and Login pair the error string with the reply, so success is a null Key.
 * SignUp also installs the login's PlayerData in PlayerDataManager, which the push handlers
 * update.
 */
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
        // The root's own transform serves as UI, giving refreshed windows a parent.
        root.UI = root.transform;
        // Connect reports null on success, so Wait's result is the error.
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
        // The callback sets result and done together; if it never runs within 5000 frames the
        // assert fails rather than returning default.
        call(x => { result = x; done = true; });
        Assert.True(EngineLoop.RunUntil(() => done, 5000));
        return result;
    }

    private KeyValuePair<string, T> Request<T>(RequestCmd cmd) where T : ICommand
    {
        return Wait<KeyValuePair<string, T>>(done => mNet.Request<T>(cmd, (err, reply) => done(new KeyValuePair<string, T>(err, reply))));
    }

    private KeyValuePair<string, PlayerData> Login(string account, string password)
    {
        return Wait<KeyValuePair<string, PlayerData>>(done => mNet.Login(account, password, "default|Main", (err, data) => done(new KeyValuePair<string, PlayerData>(err, data))));
    }

    /// <summary>Registers and logs in, as RegisterWnd does.</summary>
    private PlayerData SignUp(string account)
    {
        Assert.Null(Wait<string>(done => mNet.Create(account, "secret", done)));
        KeyValuePair<string, PlayerData> login = Login(account, "secret");
        Assert.Null(login.Key);
        // Pushes change PlayerDataManager's data, so later backpack checks need this login's data
        // installed here.
        Singleton<PlayerDataManager>.Instance.OnPlayerData(login.Value);
        return login.Value;
    }

    [Fact]
    public void EachRequestInFlightGetsItsOwnReply()
    {
        SignUp("carol");
        // RT_None marks "no reply yet"; the wait ends only when both replies are in, and each must
        // carry its own request's type whatever order they arrive in.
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
        // The same delegate is registered twice; a single entry in golds shows the push reached it
        // once.
        mNet.Register(handler);
        mNet.Register(handler);

        Assert.Null(Request<Response>(new RequestBuyShopItemCmd((int)EShopType.Gem, 0, 1)).Key);
        // The push can follow the reply, so a few more frames let it land.
        EngineLoop.Run(5);

        Assert.Equal(new[] { 500 }, golds);
    }

    [Fact]
    public void ALoginsItemsGetTheirRowsAndLaterPushesChangeTheNewBackpack()
    {
        SignUp("henry");
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd((int)EShopType.Gem, 0, 1)).Key);
        Assert.Null(Request<Response>(new RequestUpdateSkinItemEquipedCmd(Singleton<PlayerDataManager>.Instance.BackPack.FindItemWithBase(2001).Key, true)).Key);
        // The old backpack is kept to show that the next login replaces it.
        Package before = Singleton<PlayerDataManager>.Instance.BackPack;

        // The next login's data carries the worn skin; OnPlayerData looks its row up, as DecorationWnd needs.
        Singleton<PlayerDataManager>.Instance.OnPlayerData(Login("henry", "secret").Value);
        Package backPack = Singleton<PlayerDataManager>.Instance.BackPack;
        Assert.NotSame(before, backPack);
        Assert.Equal("疾风", backPack.FindEquipItemWithSub((int)ItemSubType.IST_Skin).ItemBase.Name);

        // Pushes (PackageHandler, registered at login) go to the data of the latest login.
        Assert.Null(Request<Response>(new RequestBuyShopItemCmd((int)EShopType.Fragment, 0, 1)).Key);
        // The bought fragments appear only in the new backpack; the old one stays at 0.
        Assert.Equal(5, backPack.FindItemCountWithBase(3001));
        Assert.Equal(0, before.FindItemCountWithBase(3001));
    }
}
