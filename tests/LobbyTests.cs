using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby jobs, driven through the windows as the example drives them, against the game server stand-in.
/// </summary>
public class LobbyTests : IDisposable
{
    public void Dispose()
    {
        EngineLoop.Reset();
    }

    /// <summary>What `show` prints for one window.</summary>
    private static string Line(string window)
    {
        return GameBoot.Show().Split('\n').FirstOrDefault(x => x.StartsWith("[" + window + "]")) ?? string.Empty;
    }

    /// <summary>What `show` prints for the window once it is open.</summary>
    private static string Shown<T>() where T : BaseWindow
    {
        GameStart.Wait<T>();
        return Line(typeof(T).Name);
    }

    private static string Label(string window, string path)
    {
        return GameBoot.Window(window).transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>The text of the message (or error) window, then its confirm button.</summary>
    private static string Confirm<T>() where T : BaseWindow
    {
        GameStart.Wait<T>();
        string text = Label(typeof(T).Name, "AnchorCenter/LabelContent");
        GameBoot.Click(typeof(T).Name, "OnClickButtonConfirm");
        EngineLoop.Frame();
        return text;
    }

    private static bool Active(string window, string path)
    {
        return GameBoot.Window(window).transform.Find(path).gameObject.activeInHierarchy;
    }

    /// <summary>A new start of the game and the login of the account the last sign-up made.</summary>
    private static void LogInAgain()
    {
        GameStart.Boot();
        GameStart.Wait<LoginWnd>();
        GameBoot.Type("LoginWnd", "AnchorCenter/InputPassword", "secret", false);
        GameBoot.Click("LoginWnd", "OnClickButtonLogin");
        GameStart.Wait<InGameMainWnd>();
    }

    /// <summary>A confirmed purchase in the skin shop (the row's buy or craft button, then the message's confirm).</summary>
    private static void Buy(string method, int row, string button)
    {
        GameBoot.Click("SkinWnd", method, "AnchorCenter/Scroll View/Grid/ItemControl(Clone)#" + row + "/Skin/" + button);
        Confirm<MessageWnd>();
        GameStart.Wait<SkinWnd>();
    }

    /// <summary>An offline practice ends as its result window reports it.</summary>
    private static void Battle(int kill, int master)
    {
        string err = "-";
        RequestBattleFinishedCmd cmd = new RequestBattleFinishedCmd { level_id = 6001, rank = 2, kill = kill, is_master = master };
        MainScript.Instance.Request<RewardResult>(cmd, (e, r) => err = e);
        Assert.True(EngineLoop.RunUntil(() => err != "-", 3000));
    }

    /// <summary>The task window, once the server's list is in.</summary>
    private static void OpenTasks()
    {
        GameBoot.Click("InGameMainWnd", "OnClickButtonTask");
        GameStart.Wait<TaskWnd>();
        Assert.True(EngineLoop.RunUntil(() => Line("TaskWnd").Contains("LabelTaskCount"), 1000));
    }

    private static void TaskButton(string method, int id, string button)
    {
        GameBoot.Click("TaskWnd", method, "AnchorCenter/Scroll View/Grid/" + id + "/TaskInfo/" + button);
    }

    [Fact]
    public void ATypedOrRandomNameShowsAndStaysForTheNextLogin()
    {
        GameStart.SignUp("renamer");
        GameBoot.Type("InGameMainWnd", "AnchorBottom/InputName", "", true);
        Assert.Equal("请输入正确的名称", Confirm<MessageWnd>());

        GameBoot.Type("InGameMainWnd", "AnchorBottom/InputName", "Wanderer", true);
        Assert.Contains("InputName=Wanderer", Shown<InGameMainWnd>());
        Assert.Equal("Wanderer", Singleton<PlayerDataManager>.Instance.Data.Name);
        GameBoot.Click("InGameMainWnd", "OnClickButtonRandomName");
        GameStart.Wait<InGameMainWnd>();
        string name = Singleton<PlayerDataManager>.Instance.Data.Name;
        Assert.Contains(Singleton<RandomNameManager>.Instance.GetAllItem(), x => x.Name == name);

        LogInAgain();
        Assert.Contains("InputName=" + name, Line("InGameMainWnd"));
    }

    [Fact]
    public void TheChosenHeroAndItsSkinShowAndTheServerKeepsTheHero()
    {
        GameStart.SignUp("chooser");
        GameBoot.Click("InGameMainWnd", "OnClickButtonUserInfo");
        GameStart.Wait<DecorationWnd>();
        Assert.False(Active("DecorationWnd", "AnchorBottom/ButtonStart"));
        Assert.Contains("Label=未装备皮肤 LabelSelect=已选择 Hero", Line("DecorationWnd"));
        GameBoot.Click("DecorationWnd", "OnClickButtonRole", "AnchorRight/Grid/1003");
        Assert.Contains("LabelSelect=已选择 Knight", Shown<DecorationWnd>());

        // the skin: bought with gem and put on in the shop, shown here on return
        GameBoot.Click("DecorationWnd", "OnClickButtonSkin");
        GameStart.Wait<SkinWnd>();
        Buy("OnClickButtonBuy", 2, "ButtonBuy");
        GameBoot.Click("SkinWnd", "OnClickButtonEquip", "AnchorCenter/Scroll View/Grid/ItemControl(Clone)#2/Skin/ButtonEquip");
        GameStart.Wait<SkinWnd>();
        GameBoot.Click("SkinWnd", "OnClickButtonClose");
        Assert.Contains("LabelSkinName=狂战 LabelSkinDesc=主动技能: 狂暴 (在地面上使用) SpriteSkinIcon=Buff4002", Shown<DecorationWnd>());
        GameBoot.Click("DecorationWnd", "OnClickButtonClose");
        EngineLoop.Frame();
        Assert.Contains("Background=头像-Knight", Line("InGameMainWnd"));

        LogInAgain();
        Assert.Contains("Background=头像-Knight", Line("InGameMainWnd"));
        // after the loading screen, a match button opens the window with Start, which starts the match with the kept hero
        Assert.True(EngineLoop.RunUntil(() => GameBoot.Window("LoadingWnd") == null, 1000));
        GameBoot.Click("InGameMainWnd", "OnClickButtonOfflinePractice");
        GameStart.Wait<DecorationWnd>();
        GameBoot.Click("DecorationWnd", "OnClickButtonStart");
        GameStart.Wait<FightMainWnd>();
        Assert.Equal(1003, Singleton<UnitManager>.Instance.LocalPlayer.UnitID);
    }

    [Fact]
    public void TheSkinShopBuysCraftsAndEquipsThroughTheServersPushes()
    {
        GameStart.SignUp("shopper");
        GameBoot.Click("InGameMainWnd", "OnClickButtonSkin");
        GameStart.Wait<SkinWnd>();
        Assert.Contains("LabelSkinName=疾风 LabelGold=500 LabelSkinName=狂战 LabelGem=60", Line("SkinWnd"));

        // too little money: the server refuses and nothing changes
        GameBoot.Click("SkinWnd", "OnClickButtonGold");
        GameStart.Wait<SkinWnd>();
        GameBoot.Click("SkinWnd", "OnClickButtonBuy", "AnchorCenter/Scroll View/Grid/ItemControl(Clone)/Skin/ButtonBuy");
        Confirm<MessageWnd>();
        Assert.Equal("金币不足", Confirm<ErrorWnd>());
        Assert.Contains("LabelSkinName=巨人 LabelGold=2000 LabelGold=1000", Line("SkinWnd"));

        // too few fragments: refused here, before any request
        GameBoot.Click("SkinWnd", "OnClickButtonFragment");
        GameStart.Wait<SkinWnd>();
        GameBoot.Click("SkinWnd", "OnClickButtonComposite", "AnchorCenter/Scroll View/Grid/ItemControl(Clone)#2/Skin/ButtonComposite");
        Assert.Equal("碎片数量不足", Confirm<MessageWnd>());

        // fragments bought with gold, then crafted; the list and the money follow the pushes
        Buy("OnClickButtonBuy", 1, "ButtonBuy");
        Buy("OnClickButtonBuy", 1, "ButtonBuy");
        Assert.Contains("LabelComposite =合成(10/10) LabelGold=800", Line("SkinWnd"));
        Buy("OnClickButtonComposite", 2, "ButtonComposite");
        Assert.Contains("LabelSkinName=疾风 LabelEquip=装备", Line("SkinWnd"));

        GameBoot.Click("SkinWnd", "OnClickButtonEquip", "AnchorCenter/Scroll View/Grid/ItemControl(Clone)#2/Skin/ButtonEquip");
        Assert.Contains("LabelSkinName=疾风 LabelUnEquip=卸下", Shown<SkinWnd>());
        Assert.Equal(2001, Singleton<PlayerDataManager>.Instance.BackPack.FindEquipItemWithSub((int)ItemSubType.IST_Skin).BaseID);
        GameBoot.Click("SkinWnd", "OnClickButtonUnEquip", "AnchorCenter/Scroll View/Grid/ItemControl(Clone)#2/Skin/ButtonUnEquip");
        // the reply and the backpack push come in one frame, and each rebuilds the list: one set of rows stays
        System.Threading.Thread.Sleep(200);
        Assert.Contains("LabelSkinName=疾风 LabelEquip=装备", Shown<SkinWnd>());
        EngineLoop.Run(5);
        Assert.Equal(2, GameBoot.Window("SkinWnd").transform.Find("AnchorCenter/Scroll View/Grid").GetComponent<UIGrid>().GetChildList().Count);
        GameBoot.Click("SkinWnd", "OnClickButtonClose");
        Assert.Contains("LabelGold=800 LabelGem=100", Shown<InGameMainWnd>());
    }

    [Fact]
    public void RechargeListsThePacksAndSaysItIsNotOpen()
    {
        GameStart.SignUp("recharger");
        GameBoot.Click("InGameMainWnd", "OnClickButtonRechargeGold");
        Assert.Contains("LabelName=一袋金币 LabelPrice=10 LabelName=一箱金币 LabelPrice=50", Shown<RechargeWnd>());
        GameBoot.Click("RechargeWnd", "OnClickButtonGem");
        Assert.Contains("LabelName=一小袋钻石 LabelPrice=￥6.00 LabelName=一大箱钻石 LabelPrice=￥30.00", Shown<RechargeWnd>());
        Assert.Contains("ToggleGem=on", Line("RechargeWnd"));
        Assert.DoesNotContain("ToggleGold=on", Line("RechargeWnd"));

        GameBoot.Click("RechargeWnd", "OnClickButtonBuyGem", "AnchorCenter/Scroll View/Grid/ItemGemControl(Clone)#2/ButtonBuyGem");
        Assert.Equal("充值未开放!", Confirm<MessageWnd>());
        Assert.Equal(100, (int)Singleton<PlayerDataManager>.Instance.UserAttrib.Gem);
    }

    [Fact]
    public void DailyTasksClaimResetAndTheWeeklyBonusFollowTheServer()
    {
        GameStart.SignUp("tasker");
        Assert.False(Active("InGameMainWnd", "AnchorRight/ButtonTask/SpriteTaskRedPoint"));
        Battle(0, 0);
        OpenTasks();
        Assert.Contains("LabelName=身经百战 LabelDesc=完成3场战斗 LabelProgress=1/3", Line("TaskWnd"));

        // not finished, no bonus yet: the server refuses
        TaskButton("OnClickButtonReceiveTask", 3, "ButtonReceiveTask");
        Assert.Equal("任务尚未完成", Confirm<ErrorWnd>());
        GameBoot.Click("TaskWnd", "OnClickButtonDiamondAward");
        Assert.Equal("活跃奖励不可领取", Confirm<ErrorWnd>());

        // the red point follows the server's mask when the task window closes
        GameBoot.Click("TaskWnd", "OnClickButtonClose");
        Assert.True(EngineLoop.RunUntil(() => Active("InGameMainWnd", "AnchorRight/ButtonTask/SpriteTaskRedPoint"), 1000));

        OpenTasks();
        TaskButton("OnClickButtonReceiveTask", 1, "ButtonReceiveTask");
        Assert.Contains("LabelNum=x100 SpriteIcon=金币", Shown<RewardWnd>());
        GameBoot.Click("RewardWnd", "OnClickButtonClose");
        // the claimed task leaves the list, but stays one of the tasks received
        Assert.Contains("LabelTaskCount=已获得任务 3/3 LabelDiamondAward=1/3", Line("TaskWnd"));
        Assert.Contains("LabelGold=1150", Line("InGameMainWnd"));

        // one free reset, then one for gem
        TaskButton("OnClickButtonRefreshTask", 3, "ButtonRefreshTask");
        Assert.StartsWith("是否免费重置该任务内容?", Confirm<MessageWnd>());
        Assert.Contains("LabelDesc=完成3场战斗 LabelProgress=0/3", Shown<TaskWnd>());
        TaskButton("OnClickButtonRefreshTask", 2, "ButtonRefreshTask");
        Assert.Equal("是否消耗 10 钻石 重置该任务?", Confirm<MessageWnd>());
        GameStart.Wait<TaskWnd>();
        Assert.Contains("LabelGem=90", Line("InGameMainWnd"));

        // three battles with five kills finish the other two; three claimed give the weekly gem
        Battle(5, 0);
        Battle(0, 0);
        Battle(0, 0);
        GameBoot.Click("TaskWnd", "OnClickButtonClose");
        OpenTasks();
        TaskButton("OnClickButtonReceiveTask", 2, "ButtonReceiveTask");
        GameStart.Wait<RewardWnd>();
        TaskButton("OnClickButtonReceiveTask", 3, "ButtonReceiveTask");
        Assert.Contains("LabelNum=x5 SpriteIcon=钻石 LabelNum=狂战x1 SpriteIcon=问号", Shown<RewardWnd>());
        GameBoot.Click("RewardWnd", "OnClickButtonClose");
        GameBoot.Click("TaskWnd", "OnClickButtonDiamondAward");
        Assert.Contains("LabelNum=x50 SpriteIcon=钻石", Shown<RewardWnd>());
        Assert.Contains("Label=已领取", Line("TaskWnd"));
        Assert.Contains("LabelGem=145", Line("InGameMainWnd"));
        GameBoot.Click("TaskWnd", "OnClickButtonClose");
        Assert.True(EngineLoop.RunUntil(() => !Active("InGameMainWnd", "AnchorRight/ButtonTask/SpriteTaskRedPoint"), 1000));
    }

    [Fact]
    public void EachRankingTabListsTheServersRanksAndTheOwnPlace()
    {
        GameStart.SignUp("ranker1");
        string first = "(ID:" + Singleton<PlayerDataManager>.Instance.Data.Accid + ")";
        Battle(0, 1);
        Battle(0, 1);
        GameStart.SignUp("ranker2");
        Battle(0, 1);
        string own = "(ID:" + Singleton<PlayerDataManager>.Instance.Data.Accid + ")" + Singleton<PlayerDataManager>.Instance.Data.Name;
        GameBoot.Click("InGameMainWnd", "OnClickButtonRank");
        GameStart.Wait<RankWnd>();
        GameBoot.Click("RankWnd", "OnClickButtonOfflinePractice");
        Assert.True(EngineLoop.RunUntil(() => Line("RankWnd").Contains(own + " LabelFraction=1"), 1000));

        // the rows in the server's order, the player with 2 above this one with 1, whose place is shown
        List<Transform> rows = GameBoot.Window("RankWnd").GetComponentInChildren<UIGrid>().GetChildList();
        int place = rows.FindIndex(x => x.Find("LabelName").GetComponent<UILabel>().text == own) + 1;
        Transform above = rows.Find(x => x.Find("LabelName").GetComponent<UILabel>().text.StartsWith(first));
        Assert.Equal("2", above.Find("LabelFraction").GetComponent<UILabel>().text);
        Assert.True(rows.IndexOf(above) < place - 1);
        Assert.Equal(place.ToString(), Label("RankWnd", "AnchorCenter/LabelLocalRank"));

        GameBoot.Click("RankWnd", "OnClickButtonOnlineTimeLimit");
        Assert.True(EngineLoop.RunUntil(() => Label("RankWnd", "AnchorCenter/LabelLocalRank") == "未上榜", 1000));
        Assert.Contains("LabelName=MVP次数", Line("RankWnd"));
    }

    [Fact]
    public void SettingsAreSavedAndAppliedAtTheNextStart()
    {
        GameStart.SignUp("settler");
        GameBoot.Click("InGameMainWnd", "OnClickButtonGameSetting");
        GameStart.Wait<GameSettingWnd>();
        GameBoot.Click("GameSettingWnd", "OnClickToggleLowQuality");
        GameBoot.Click("GameSettingWnd", "OnClickToggleMusicOff");
        GameBoot.Click("GameSettingWnd", "OnClickToggleSoundEffectOff");
        GameBoot.Click("GameSettingWnd", "OnClickToggleGestureLeft");
        GameBoot.Click("GameSettingWnd", "OnClickButtonConfirm");

        GameStart.Boot();
        GameStart.Wait<LoginWnd>();
        float music, sound;
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.True(MainScript.Instance.AudioMixers.GetFloat("MusicPitch", out music) && music == 0f);
        Assert.True(MainScript.Instance.AudioMixers.GetFloat("SoundEffectPitch", out sound) && sound == 0f);
        LogInAgain();
        GameBoot.Click("InGameMainWnd", "OnClickButtonGameSetting");
        Assert.Contains("ToggleLowQuality=on ToggleMusicOff=on ToggleSoundEffectOff=on ToggleGestureLeft=on", Shown<GameSettingWnd>());

        // back to the defaults, for the tests that follow
        GameBoot.Click("GameSettingWnd", "OnClickButtonReset");
        EngineLoop.Frame();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Contains("ToggleHightQuality=on ToggleMusicOn=on ToggleSoundEffectOn=on ToggleGestureRight=on", Line("GameSettingWnd"));
    }

    [Fact]
    public void AnnouncementsScrollFromTheFileAndAServerNoticeCutsIn()
    {
        AnnounceWnd.init = false; // a new run of the game reads the announcement file again
        // on a device that counts years in the Thai calendar, the file's 2099/12/31 is still 2099
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
        try
        {
            GameStart.SignUp("listener");
            // the first notice (two passes of 8 s), then the next by level; the expired one never shows
            Assert.Contains("[AnnounceWnd] 每日任务每天 0 点刷新", GameBoot.Show());
            Assert.True(EngineLoop.RunUntil(() => GameBoot.Show().Contains("[AnnounceWnd] 新皮肤 巨人 已在金币商店上架"), 1000));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }

        GameStart.Server.Notice("服务器将于 10 分钟后维护", 1);
        Assert.True(EngineLoop.RunUntil(() => GameBoot.Show().Contains("[AnnounceWnd] 服务器将于 10 分钟后维护"), 1000));
        Assert.True(EngineLoop.RunUntil(() => !GameBoot.Show().Contains("[AnnounceWnd]"), 450));
    }
}
