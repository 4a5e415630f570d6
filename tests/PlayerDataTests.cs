using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's data from a login in PlayerDataManager, and the backpack pushes as PackageHandler (registered by
/// MessageHandler at login) applies them, against the game server stand-in on loopback.
/// </summary>
public class PlayerDataTests : IDisposable
{
    private GameServer mServer = new GameServer();
    private NetworkModule mNet;

    public PlayerDataTests()
    {
        EngineLoop.Reset();
        mServer.Start(0);
        GameObject main = new GameObject("MainScript");
        // MainScript's Start boots the game; here it only passes registrations on.
        main.AddComponent<MainScript>().enabled = false;
        mNet = main.AddComponent<NetworkModule>();
        WindowRoot root = new GameObject("WindowRoot").AddComponent<WindowRoot>();
        root.UI = root.transform;
        string err = "-";
        mNet.Connect("127.0.0.1", mServer.Port, e => err = e);
        Assert.True(EngineLoop.RunUntil(() => err != "-", 5000));
        Assert.Null(err);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        mServer.Stop();
    }

    /// <summary>Logs in and hands the data to PlayerDataManager, as LoginWnd does.</summary>
    private void Login()
    {
        string err = "-";
        PlayerData data = null;
        mNet.Login("henry", "secret", "default|Main", (e, d) => { err = e; data = d; });
        Assert.True(EngineLoop.RunUntil(() => err != "-", 5000));
        Assert.Null(err);
        Singleton<PlayerDataManager>.Instance.OnPlayerData(data);
    }

    /// <summary>Sends as the windows do; the server's pushes come before its reply.</summary>
    private void Request(RequestCmd cmd)
    {
        string err = "-";
        mNet.Request(cmd, (e, r) => err = e);
        Assert.True(EngineLoop.RunUntil(() => err != "-", 5000));
        Assert.Null(err);
    }

    [Fact]
    public void ALoginsItemsGetTheirRowsAndLaterPushesChangeTheNewBackpack()
    {
        string created = "-";
        mNet.Create("henry", "secret", e => created = e);
        Assert.True(EngineLoop.RunUntil(() => created != "-", 5000));
        Login();
        Request(new RequestBuyShopItemCmd((int)EShopType.Gem, 0, 1));
        Request(new RequestUpdateSkinItemEquipedCmd(Singleton<PlayerDataManager>.Instance.BackPack.FindItemWaitBase(2001).Key, true));
        Package before = Singleton<PlayerDataManager>.Instance.BackPack;

        // The next login's data carries the worn skin; OnPlayerData looks its row up, as DecorationWnd needs.
        Login();
        Package backPack = Singleton<PlayerDataManager>.Instance.BackPack;
        Assert.NotSame(before, backPack);
        Assert.Equal("疾风", backPack.FindEquipItemWaitSub(2).ItemBase.Name);

        // Pushes go to the data of the latest login.
        Request(new RequestBuyShopItemCmd((int)EShopType.Fragment, 0, 1));
        Assert.Equal(5, backPack.FindItemCountWaitBase(3001));
        Assert.Equal(0, before.FindItemCountWaitBase(3001));
    }
}
