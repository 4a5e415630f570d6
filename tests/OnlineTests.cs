/*
 * Drives whole online flows through the UI. Each test signs up, clicks lobby and room buttons
 * through GameBoot, waits for windows with GameStart.Wait and steps frames with EngineLoop, while
 * OtherPlayer and GameClient instances act as remote players whose received messages are checked.
 * The helpers chain together: QuickMatch and CreateRoom lead from InGameMainWnd into a channel,
 * Fight waits until the fight window and the local hero exist, and Message reads and dismisses the
 * pending MessageWnd. TimeHelper.msDeltaTime and EngineLoop are static state shared by every test,
 * so Dispose resets both. Raising msDeltaTime is how tests move the match clock past time limits.
 */
using System;
using System.Linq;
using TNet;
using UnityEngine;
using Xunit;

/// <summary>
/// Online rooms and matches from the lobby, through NetworkManager and the room windows, with the TNet stand-in's
/// server in this process; the other players are OtherPlayer clients joined through it (as in the example).
/// The shared match clock ("ChannelTime") is the server time: TimeHelper.msDeltaTime moves it on.
/// </summary>
public class OnlineTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so this runs after
    /// every test. Clearing the clock offset keeps the next test from starting with a server clock
    /// already pushed 31 s or more ahead.
    /// </summary>
    public void Dispose()
    {
        TimeHelper.msDeltaTime = 0;
        EngineLoop.Reset();
    }

    /// <summary>
    /// The optional button path is passed on unchanged. Tests give one where several children share
    /// a handler, as with the kick button in each roster cell or the skill cards.
    /// </summary>
    private static void Click(string window, string method, string button = null)
    {
        GameBoot.Click(window, method, button);
    }

    private static string Label(BaseWindow window, string path)
    {
        // A wrong path fails the test with an exception rather than yielding a null text, since
        // Find then returns null.
        return window.transform.Find(path).GetComponent<UILabel>().text;
    }

    private static string Message()
    {
        // The text is read before confirming so the window is still there; confirming afterwards
        // leaves the UI ready for the next click.
        string text = Label(GameStart.Wait<MessageWnd>(), "AnchorCenter/LabelContent");
        Click("MessageWnd", "OnClickButtonConfirm");
        return text;
    }

    /// <summary>The names in a roster grid (its active cells).</summary>
    private static string[] Names(BaseWindow window, string grid)
    {
        // Names come back in the grid's child order, so equality checks assert order as well as
        // membership.
        return window.transform.Find(grid).GetComponent<UIGrid>().GetChildList()
            .Select(cell => cell.Find("LabelName").GetComponent<UILabel>().text).ToArray();
    }

    /// <summary>Frames until the level is up and the local hero stands in it.</summary>
    private static LocalPlayer Fight()
    {
        // RunUntil steps up to 500 frames and returns whether the condition held, so a hero that
        // never spawns fails here rather than giving a null later.
        GameStart.Wait<FightMainWnd>();
        Assert.True(EngineLoop.RunUntil(() => Singleton<UnitManager>.Instance.LocalPlayer != null, 500));
        return Singleton<UnitManager>.Instance.LocalPlayer;
    }

    private static void QuickMatch(string button)
    {
        // Both quick-match buttons open DecorationWnd first, and matching begins only from its
        // start button.
        Click("InGameMainWnd", button);
        GameStart.Wait<DecorationWnd>();
        Click("DecorationWnd", "OnClickButtonStart");
    }

    /// <summary>The room window of a new room of this kind, made from the lobby.</summary>
    private static T CreateRoom<T>(string button) where T : BaseWindow
    {
        // The same lobby button opens CreateRoomWnd for making a room and for joining one by id
        // (see JoinRoom).
        Click("InGameMainWnd", "OnClickButtonCreateRoom");
        GameStart.Wait<CreateRoomWnd>();
        Click("CreateRoomWnd", button);
        T room = GameStart.Wait<T>();
        // Five frames let the channel join and its data arrive, so callers can read TNManager
        // channel data and the roster straight away.
        EngineLoop.Run(5);
        return room;
    }

    private static void JoinRoom(int id)
    {
        Click("InGameMainWnd", "OnClickButtonCreateRoom");
        GameStart.Wait<CreateRoomWnd>();
        // The id goes into the input field as text, which the join handler then reads.
        GameBoot.Type("CreateRoomWnd", "AnchorCenter/InputChannelID", id.ToString(), false);
        Click("CreateRoomWnd", "OnClickButtonJoint");
    }

    private static OtherPlayer Join(string name)
    {
        OtherPlayer other = new OtherPlayer(name);
        // Five frames let this client process the join before callers inspect rosters or units.
        EngineLoop.Run(5);
        return other;
    }

    private static void Pause()
    {
        // Simulates the app being paused by sending the Unity pause callback with true.
        // DontRequireReceiver keeps the send from failing if nothing handles it.
        MainScript.Instance.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void QuickMatchJoinsAnOpenChannelElseMakesOneAndTheTimeLimitEndsWithTheReward()
    {
        GameStart.SignUp("online-quick");
        // free-for-all: no channel is open, so one is made with the level, and the hero spawns in it
        QuickMatch("OnClickButtonOnlineTurbulence");
        LocalPlayer hero = Fight();
        // Hosting and the channel data show that the match made its own channel; isMine means the
        // hero's network object belongs to this client.
        Assert.NotNull(OnlineTurbulenceLevel.Instance);
        Assert.True(TNManager.isHosting);
        Assert.Equal((int)EChannelType.OnlineTurbulence, TNManager.GetChannelData<int>("ChannelType"));
        Assert.Equal((int)EChannelMode.Advanced, TNManager.GetChannelData<int>("ChannelMode"));
        Assert.True(hero.TNObject.isMine);
        // Quitting asks for confirmation, and confirming leads to the turbulence result window,
        // whose back button returns to the lobby.
        Click("FightMainWnd", "OnClickButtonQuit");
        Click("MessageWnd", "OnClickButtonConfirm");
        GameStart.Wait<FightTurbulenceWnd>();
        Click("FightTurbulenceWnd", "OnClickButtonBack");
        GameStart.Wait<InGameMainWnd>();

        // time-limit: another game's open time-limit channel is joined
        GameClient other = new GameClient();
        // A bare GameClient only opens the channel and sets its clock; it never spawns a hero.
        other.Connect();
        // The mode and type match what the time-limit quick match looks for, so this channel is
        // the one it should join.
        other.CreateChannel("5001", false, 5, (int)EChannelMode.Advanced, (int)EChannelType.OnlineTimeLimit);
        // ChannelTime is the server tick count stored as text, the same form that is parsed back
        // at the end of this test.
        other.SetChannelData("ChannelTime", TimeHelper.ServerDateTime.ToString());
        int otherChannel = other.channel.id;
        QuickMatch("OnClickButtonOnlineTimeLimit");
        Fight();
        Assert.NotNull(OnlineTimeLimit.Instance);
        // Joined rather than hosted: the last channel is the other client's, and this client is
        // not host.
        Assert.Equal(otherChannel, TNManager.lastChannelID);
        Assert.False(TNManager.isHosting);

        // its 30 s run out: the result window sends the battle and shows the reward
        TimeHelper.msDeltaTime += 31000;
        FightTimeLimit result = GameStart.Wait<FightTimeLimit>();
        // The reward arrives after the battle is sent, so the gold label is polled rather than
        // read at once.
        Assert.True(EngineLoop.RunUntil(() => Label(result, "AnchorCenter/LabelGold") == "40", 500));
        Assert.Equal("金币", Label(result, "AnchorCenter/LabelMoney"));
        Assert.Equal("1", Label(result, "AnchorCenter/LabelRank"));

        // again: that channel has no time left, so a new one is made, its clock starting now
        Click("FightTimeLimit", "OnClickButtonReset");
        Fight();
        Assert.NotEqual(otherChannel, TNManager.lastChannelID);
        Assert.True(TNManager.isHosting);
        // The new channel's clock must start within 5 s of now; 5 * TicksPerSecond is 50,000,000
        // ticks, which leaves room for the frames spent loading.
        Assert.InRange(TimeHelper.ServerDateTime - long.Parse(TNManager.GetChannelData<string>("ChannelTime")), 0, 5 * TimeSpan.TicksPerSecond);
    }

    [Fact]
    public void AnOnlineMatchOpensTheFirstPickAtOnceAndWithoutAPickItsCountdownLeadsBackToTheLobby()
    {
        GameStart.SignUp("online-idle");
        QuickMatch("OnClickButtonOnlineTurbulence");
        LocalPlayer hero = Fight();
        FightRandomSkillWnd pick = GameStart.Wait<FightRandomSkillWnd>();
        // No guide window opens in online play, and ActionStatus.IsGod is set while the pick is
        // open.
        Assert.Null(GameBoot.Window("NewGuidWnd"));
        Assert.True(hero.ActionStatus.IsGod);

        // Allows up to 800 frames for the pick countdown to reach its final text; with no pick
        // made, the client then leaves the channel and returns to the lobby.
        Assert.True(EngineLoop.RunUntil(() => Label(pick, "AnchorBottom/SelectTip/CountDown") == "即将自动退出房间", 800));
        GameStart.Wait<InGameMainWnd>();
        Assert.False(TNManager.isInChannel);
    }

    [Fact]
    public void CustomRoomsAreMadeAndJoinedByIdUnlessMissingOrInGame()
    {
        GameStart.SignUp("online-custom");
        OnlineTeamRoomWnd team = CreateRoom<OnlineTeamRoomWnd>("OnClickButtonCreateTeamRoom");
        Assert.Equal((int)EChannelType.OnlineTeamRoom, TNManager.GetChannelData<int>("ChannelType"));
        // The room name is built from the mode text plus the channel id, so it is checked against
        // lastChannelID.
        Assert.Equal("组队赛-高级竞技场(ID:" + TNManager.lastChannelID + ")", Label(team, "AnchorCenter/LabelRoomName"));
        Click("OnlineTeamRoomWnd", "OnClickButtonClose");

        OnlineTurbulenceRoomWnd room = CreateRoom<OnlineTurbulenceRoomWnd>("OnClickButtonCreateTurbulenceRoom");
        int id = TNManager.lastChannelID;
        Assert.Equal("个人赛-高级竞技场(ID:" + id + ")", Label(room, "AnchorCenter/LabelRoomName"));
        OtherPlayer other = Join("Kim");
        // Closing leaves the channel, but Kim stays in it, so the room still exists for the joins
        // below.
        Click("OnlineTurbulenceRoomWnd", "OnClickButtonClose");
        EngineLoop.Run(5);
        Assert.False(TNManager.isInChannel);

        // id + 10 names a channel that was never made. The join fails with a message and
        // CreateRoomWnd stays open for the retry below.
        JoinRoom(id + 10);
        Assert.Equal("该房间不存在", Message());

        GameBoot.Type("CreateRoomWnd", "AnchorCenter/InputChannelID", id.ToString(), false);
        Click("CreateRoomWnd", "OnClickButtonJoint");
        room = GameStart.Wait<OnlineTurbulenceRoomWnd>();
        EngineLoop.Run(5);
        Assert.Equal(id, TNManager.lastChannelID);
        // A successful join closes CreateRoomWnd.
        Assert.Null(GameBoot.Window("CreateRoomWnd"));
        Assert.Equal(new[] { Singleton<PlayerDataManager>.Instance.Data.Name, "Kim" }, Names(room, "AnchorCenter/Grid"));
        // the host leaves: its leave and the host change rebuild the roster in one frame, once
        other.Run(new[] { "leave" });
        EngineLoop.Run(5);
        Assert.Equal(new[] { Singleton<PlayerDataManager>.Instance.Data.Name }, Names(room, "AnchorCenter/Grid"));
        // Kim joins again; after this client leaves, Kim starts the match, so the same id now
        // names a running game.
        other = Join("Kim");

        Click("OnlineTurbulenceRoomWnd", "OnClickButtonClose");
        other.Run(new[] { "start" });
        EngineLoop.Run(5);
        JoinRoom(id);
        Assert.Equal("该房间已开局", Message());
        Assert.False(TNManager.isInChannel);
    }

    [Fact]
    public void FreeForAllRoomListsThePlayersAndTheHostsStartCountsDownAndLoadsTheMatchForAll()
    {
        GameStart.SignUp("online-ffa");
        OnlineTurbulenceRoomWnd room = CreateRoom<OnlineTurbulenceRoomWnd>("OnClickButtonCreateTurbulenceRoom");
        string me = Singleton<PlayerDataManager>.Instance.Data.Name;
        Assert.Equal(new[] { me }, Names(room, "AnchorCenter/Grid"));
        // Starting alone is refused with a message.
        Click("OnlineTurbulenceRoomWnd", "OnClickButtonStart");
        Assert.Equal("房间内最少拥有两名玩家", Message());

        OtherPlayer other = Join("Kim");
        Assert.Equal(new[] { me, "Kim" }, Names(room, "AnchorCenter/Grid"));
        // The first cell is this client's, as host, and shows the host marker.
        Transform host = room.transform.Find("AnchorCenter/Grid").GetComponent<UIGrid>().GetChild(0);
        Assert.True(host.Find("SpriteHost").gameObject.activeSelf);

        Click("OnlineTurbulenceRoomWnd", "OnClickButtonStart");
        // The delay label is read twice, 60 frames apart, so the test sees the countdown move and
        // not just its first value.
        EngineLoop.Run(3);
        Assert.Equal("将在 3 秒后开始游戏", Label(room, "AnchorCenter/Panel/LabelDelay"));
        EngineLoop.Run(60);
        Assert.Equal("将在 2 秒后开始游戏", Label(room, "AnchorCenter/Panel/LabelDelay"));
        Fight();
        Assert.NotNull(OnlineTurbulenceLevel.Instance);
        // The other client is also told to load level 4001, so the start reaches every player in
        // the room.
        Assert.Contains("LoadLevel 4001", other.Received);
    }

    [Fact]
    public void TeamRoomReadiesChangesTeamsKicksAndStartsBalancedTeamsAndMoreKillsWin()
    {
        GameStart.SignUp("online-team");
        Click("InGameMainWnd", "OnClickButtonSearchTeamRoom");
        OnlineTeamRoomWnd room = GameStart.Wait<OnlineTeamRoomWnd>();
        EngineLoop.Run(5);
        Assert.Equal((int)EChannelType.OnlineTeamRoom, TNManager.GetChannelData<int>("ChannelType"));
        // This client lands in a team room on the blue team.
        Assert.Equal((int)EChannelTeam.Blue, TNManager.GetPlayerData<int>("ChannelTeam"));

        // the host kicks a player: its room closes
        OtherPlayer kicked = Join("Kim");
        kicked.Run(new[] { "team", "Red" });
        EngineLoop.Run(5);
        Assert.Equal(new[] { "Kim" }, Names(room, "AnchorCenter/GridRed"));
        // Cells are named after player ids, so the path picks out the kick button of Kim's cell.
        Click("OnlineTeamRoomWnd", "OnClickButtonKick", "AnchorCenter/GridRed/" + kicked.Client.player.id + "/ButtonKick");
        EngineLoop.Run(5);
        Assert.Contains("你被踢出房间", kicked.Received);
        Assert.Empty(Names(room, "AnchorCenter/GridRed"));

        // start only with every other player ready and teams of one size
        OtherPlayer other = Join("Lee");
        other.Run(new[] { "team", "Red" });
        EngineLoop.Run(5);
        // Lee is on red but not yet ready, so the start is refused.
        Click("OnlineTeamRoomWnd", "OnClickButtonStart");
        Assert.Equal("有玩家还未准备", Message());
        other.Run(new[] { "ready" });
        // Switching moves this client to red, making two on red and none on blue, so the next
        // start is refused for mismatched teams.
        Click("OnlineTeamRoomWnd", "OnClickButtonChangeTeam");
        EngineLoop.Run(5);
        Assert.Equal("切换队伍(3)", Label(room, "AnchorCenter/ButtonChangeTeam/Label"));
        Assert.Equal(2, Names(room, "AnchorCenter/GridRed").Length);
        Click("OnlineTeamRoomWnd", "OnClickButtonStart");
        Assert.Equal("队伍人数不匹配", Message());
        // 160 frames pass before switching back; the second click restores one player on each
        // team.
        EngineLoop.Run(160);
        Click("OnlineTeamRoomWnd", "OnClickButtonChangeTeam");
        EngineLoop.Run(5);
        // Lee's ready marker is still shown after both switches.
        Assert.True(room.transform.Find("AnchorCenter/GridRed/" + other.Client.player.id + "/SpriteReady").gameObject.activeSelf);
        Click("OnlineTeamRoomWnd", "OnClickButtonStart");

        // the team battle: the other team's hero is an enemy; one kill wins it for blue when the time is up
        LocalPlayer hero = Fight();
        Assert.NotNull(OnlineTeamLevel.Instance);
        Assert.NotNull(TNManager.GetChannelData<string>("ChannelTime"));
        other.Run(new[] { "spawn" });
        EngineLoop.Run(5);
        Unit enemy = Singleton<UnitManager>.Instance.UnitInfos.Find(x => !x.IsMine);
        // Kim's hero on red counts as an enemy to blue.
        Assert.Equal(EUnitCamp.ENEMY, enemy.UnitCamp);
        other.Run(new[] { "dies" });
        EngineLoop.Run(5);
        Assert.Equal(1, hero.KillerCount);

        // 61000 ms moves the clock past the end of the team match; with one kill to none, blue
        // wins and gets 80 gold.
        TimeHelper.msDeltaTime += 61000;
        FightTeamWnd result = GameStart.Wait<FightTeamWnd>();
        Assert.Contains("胜利", Label(result, "AnchorCenter/LabelTitle"));
        Assert.Equal("1", Label(result, "AnchorCenter/LabelTeamKillCount"));
        Assert.True(EngineLoop.RunUntil(() => Label(result, "AnchorCenter/LabelGold") == "80", 500));
    }

    [Fact]
    public void HurtKillsFeedBuffsAndSkillsReachTheOtherPlayerThroughTheHerosRfcs()
    {
        GameStart.SignUp("online-sync");
        QuickMatch("OnClickButtonOnlineTimeLimit");
        LocalPlayer hero = Fight();
        string me = hero.PlayerData.Name;
        OtherPlayer other = Join("Kim");
        other.Run(new[] { "spawn" });
        EngineLoop.Run(5);
        // The only unit not owned here is Kim's hero.
        Player kim = (Player)Singleton<UnitManager>.Instance.UnitInfos.Find(x => !x.IsMine);
        Assert.Equal("Kim", kim.PlayerData.Name);
        // On spawn, this hero's player data was sent to Kim, as the other client's text log of
        // received calls shows.
        Assert.Contains(me + "'s hero RPCPlayerData " + me, other.Received);

        // Hurting Kim's hero here sends RPCHurt with the combat result, the amount and the local
        // player's id.
        kim.Hurt(hero, 100, ECombatResult.NORMAL);
        EngineLoop.Run(2);
        Assert.Contains("Kim's hero RPCHurt NORMAL 100 " + TNManager.player.id, other.Received);

        // its hits kill the hero: the kill is its, and the revive buff goes out
        other.Run(new[] { "hit", "5000" });
        // A hit of 5000 kills the hero, and the kill RPC names this player.
        EngineLoop.Run(2);
        Assert.True(hero.Dead);
        Assert.Contains("Kim's hero RPCKiller 1000 1 " + me, other.Received);
        GameStart.Wait<FightReviveWnd>();
        // The hero revives within 300 frames, and the revive buff RPC goes out after that.
        Assert.True(EngineLoop.RunUntil(() => !hero.Dead, 300));
        EngineLoop.Run(2);
        Assert.Contains(me + "'s hero RPCAddBuff 4000", other.Received);

        // the hero kills it twice: count, score, kill feed and level, then the skill picked
        other.Run(new[] { "dies" });
        other.Run(new[] { "dies" });
        EngineLoop.Run(3);
        // Two kills reach Kim as the kill count, the kill feed entry, the score and a level-up to
        // 2.
        Assert.Contains(me + "'s hero RPCAddKillerUnit 2", other.Received);
        Assert.Contains(me + "'s hero RPCKillerTip " + me + ">Kim", other.Received);
        Assert.Contains(me + "'s hero RPCAddFraction " + hero.Fraction, other.Received);
        Assert.Contains(me + "'s hero RPCUpLevel 2", other.Received);
        Assert.Contains("LabelDeadName=Kim", GameBoot.Show());
        // a skill kept in the package (the spring board is used at once)
        Transform card = GameStart.Wait<FightRandomSkillWnd>().transform.Find("AnchorBottom/Grid").GetComponent<UIGrid>().GetChildList()
            .First(x => UnityTools.GetUserData<SkillBase>(x.gameObject).ID != (int)ESkillType.SpringBoard);
        int skill = UnityTools.GetUserData<SkillBase>(card.gameObject).ID;
        // The card is clicked through its grid path, and the chosen skill's id must reach Kim in
        // the package RPC.
        Click("FightRandomSkillWnd", "OnClickButtonSkill", "AnchorBottom/Grid/" + card.name);
        EngineLoop.Run(2);
        Assert.Contains(me + "'s hero RPCSkillPackage skills " + skill, other.Received);
    }

    [Fact]
    public void PlayerWhoLeftARunningTeamMatchIsOfferedToRejoinTheSameChannelAndTeam()
    {
        GameStart.SignUp("online-back");
        Click("InGameMainWnd", "OnClickButtonSearchTeamRoom");
        GameStart.Wait<OnlineTeamRoomWnd>();
        OtherPlayer other = Join("Kim");
        other.Run(new[] { "team", "Red" });
        other.Run(new[] { "ready" });
        EngineLoop.Run(5);
        // One player on each team and Kim ready, so the start is accepted.
        Click("OnlineTeamRoomWnd", "OnClickButtonStart");
        Fight();
        int channel = TNManager.lastChannelID;

        // Pausing mid-match drops to the lobby, which offers a reconnect; Message confirms it, and
        // the rejoin follows.
        Pause();
        GameStart.Wait<InGameMainWnd>();
        Assert.Equal("您中途退出了游戏，请重新连接!", Message());
        Fight();
        Assert.NotNull(OnlineTeamLevel.Instance);
        // The rejoin puts this client back in the same channel and on the same team.
        Assert.Equal(channel, TNManager.lastChannelID);
        Assert.Equal((int)EChannelTeam.Blue, TNManager.GetPlayerData<int>("ChannelTeam"));

        // with under 15 s of the match left, nothing is offered
        Pause();
        TimeHelper.msDeltaTime += 50000;
        GameStart.Wait<InGameMainWnd>();
        // Ten frames give any offer time to appear before checking that none did.
        EngineLoop.Run(10);
        Assert.Null(GameBoot.Window("MessageWnd"));
    }

    [Fact]
    public void PauseLeavesTheChannelClosingTheRoomOrReturningToTheLobby()
    {
        GameStart.SignUp("online-pause");
        CreateRoom<OnlineTurbulenceRoomWnd>("OnClickButtonCreateTurbulenceRoom");
        // Pausing inside a room leaves the channel and closes the room window.
        Pause();
        EngineLoop.Run(5);
        Assert.False(TNManager.isInChannel);
        Assert.Null(GameBoot.Window("OnlineTurbulenceRoomWnd"));

        QuickMatch("OnClickButtonOnlineTurbulence");
        Fight();
        OtherPlayer other = Join("Kim");
        Pause();
        GameStart.Wait<InGameMainWnd>();
        Assert.False(TNManager.isInChannel);
        // Written as == null rather than Assert.Null, since a destroyed Unity object equals null
        // only through Unity's overloaded operator.
        Assert.True(OnlineTurbulenceLevel.Instance == null);
        // The server tells the other client that this player left.
        Assert.Contains("player " + TNManager.player.id + " left", other.Received);
    }
}
