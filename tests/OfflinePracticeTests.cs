using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Offline practice as the example plays it: from the lobby's practice button and DecorationWnd's start into
/// OfflineTurbulenceLevel (level 6001: the hero and three AI players, 180 s), driven by touches on the HUD's sticks
/// (GestureRight/Move, GestureRight/Attack) and its buttons. The AI players stand at the arena's centre facing +z
/// (the empty scene has no spawn points); the hero stands aside at x = 4 and shoots them across.
/// </summary>
public class OfflinePracticeTests : IDisposable
{
    private FightMainWnd mMain;

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    private LocalPlayer Practice(string name)
    {
        GameStart.SignUp(name);
        GameBoot.Click("InGameMainWnd", "OnClickButtonOfflinePractice");
        GameStart.Wait<DecorationWnd>();
        GameBoot.Click("DecorationWnd", "OnClickButtonStart");
        mMain = GameStart.Wait<FightMainWnd>();
        return Singleton<UnitManager>.Instance.LocalPlayer;
    }

    /// <summary>A finger down on a stick and dragged by (x, y) screen pixels.</summary>
    private static void Drag(string stick, float x, float y)
    {
        GameBoot.Touch("FightMainWnd", "GestureRight/" + stick, "press", 640f, 360f);
        GameBoot.Touch("FightMainWnd", "GestureRight/" + stick, "drag", 640f + x, 360f + y);
    }

    private static void Release(string stick)
    {
        GameBoot.Touch("FightMainWnd", "GestureRight/" + stick, "release", 0f, 0f);
    }

    private static string Label(Component window, string path)
    {
        return window.transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>Drags the move stick towards (x, z) until the hero is there (screen up is +z).</summary>
    private static void WalkTo(LocalPlayer hero, float x, float z)
    {
        Vector3 to = new Vector3(x, 0f, z);
        Vector3 way = (to - hero.Transform.position).normalized;
        Drag("Move", way.x * 70f, way.z * 70f);
        EngineLoop.RunUntil(() => Vector3.Dot(to - hero.Transform.position, way) <= 0.05f, 500);
        Release("Move");
    }

    /// <summary>Walks to x = 4, beside the AI players, and shoots left at them until done().</summary>
    private static bool ShootFromTheSide(LocalPlayer hero, Func<bool> done, int maxFrames = 6000)
    {
        if (hero.Transform.position.x < 4f)
            WalkTo(hero, 4f, 0f);
        Drag("Attack", -70f, 0f);
        return EngineLoop.RunUntil(done, maxFrames);
    }

    [Fact]
    public void TheTutorialTurnsItsPagesAndItsEndOpensTheFirstPickWhichKeepsTheHeroProtectedFiveSecondsMore()
    {
        LocalPlayer hero = Practice("opnewcomer");
        NewGuidWnd guide = GameStart.Wait<NewGuidWnd>();
        Assert.True(hero.ActionStatus.IsGod);
        Assert.Equal("移动和攻击", Label(guide, "BG/LabelTitle"));
        Transform pages = guide.transform.Find("BG/Panel/Context");

        GameBoot.Touch("NewGuidWnd", "BG/ButtonForword", "release", 0f, 0f);
        EngineLoop.Run(30);
        Assert.Equal("皮肤技能", Label(guide, "BG/LabelTitle"));
        Assert.Equal(-1050f, pages.localPosition.x, 1);
        GameBoot.Touch("NewGuidWnd", "BG/ButtonBack", "release", 0f, 0f);
        EngineLoop.Run(30);
        Assert.Equal("移动和攻击", Label(guide, "BG/LabelTitle"));
        Assert.Equal(0f, pages.localPosition.x, 1);
        GameBoot.Touch("NewGuidWnd", "BG/Panel/Context/1/ButtonNext", "release", 0f, 0f);
        GameBoot.Touch("NewGuidWnd", "BG/ButtonForword", "release", 0f, 0f);
        GameBoot.Touch("NewGuidWnd", "BG/ButtonForword", "release", 0f, 0f);
        Assert.Equal("地图物件", Label(guide, "BG/LabelTitle"));

        // past the last page: the first pick, with its countdown
        GameBoot.Touch("NewGuidWnd", "BG/ButtonForword", "release", 0f, 0f);
        FightRandomSkillWnd pick = GameStart.Wait<FightRandomSkillWnd>();
        Assert.Null(GameBoot.Window("NewGuidWnd"));
        Assert.Equal("剩余15秒", Label(pick, "AnchorBottom/SelectTip/CountDown"));
        // behind the AI players, out of their reach; a level-up before the pick adds a second one
        WalkTo(hero, 0f, -3f);
        hero.AddExp(100);
        GameBoot.Click("FightRandomSkillWnd", "OnClickButtonSkill", "AnchorBottom/Grid/Skill0");
        GameBoot.Click("FightRandomSkillWnd", "OnClickButtonSkill", "AnchorBottom/Grid/Skill0");
        Assert.False(Window<FightRandomSkillWnd>.Exist);
        EngineLoop.Run(240);
        Assert.True(hero.ActionStatus.IsGod);
        EngineLoop.Run(20);
        Assert.False(hero.ActionStatus.IsGod);
        // the countdown has stopped: the hero stays in the fight
        EngineLoop.Run(800);
        Assert.NotNull(GameBoot.Window("FightMainWnd"));
    }

    [Fact]
    public void DraggingTheMoveStickRunsTheHeroThatWayAtItsSpeed()
    {
        LocalPlayer hero = Practice("oprunner");
        Vector3 start = hero.Transform.position;

        Drag("Move", 0f, -70f);
        EngineLoop.Run(51);
        // the stick is read from the next frame on: 50 frames of 0.02 s at MOVE_SPEED 5000
        Vector3 moved = hero.Transform.position - start;
        Assert.Equal(-hero.GetAttrib(EPA.MOVE_SPEED) * 0.001f, moved.z, 1);
        Assert.Equal(0f, moved.x, 2);
        Assert.Equal(180f, hero.Transform.eulerAngles.y, 0);

        Release("Move");
        EngineLoop.Run(2);
        Vector3 stopped = hero.Transform.position;
        EngineLoop.Run(10);
        Assert.Equal(stopped, hero.Transform.position);
    }

    [Fact]
    public void AttackStickHitsAnAiPlayerAtTheTriggerTimeAndTheShurikenHitsToo()
    {
        LocalPlayer hero = Practice("oparcher");
        // the AI players come 3, 4 and 5 s after the start, each untouchable for 5 s
        WalkTo(hero, 4f, 0f);
        List<Unit> ais = Singleton<UnitManager>.Instance.EnemyInfos;
        Assert.True(EngineLoop.RunUntil(() => ais.Count == 3 && !ais.Exists(x => x.ActionStatus.IsGod), 1000));

        // the "Attack" state (0.5 s) sends its arrow at 30%: the stick is read a frame after the touch, the state
        // starts the frame after, and 0.15 s is 8 frames on (the AI players' own hit volumes stay near the centre)
        int frames = -1;
        Assert.True(ShootFromTheSide(hero, () => { frames++; return Array.Exists(UnityEngine.Object.FindObjectsOfType<HitDefinition>(), x => x.transform.position.x > 2f); }, 100));
        Assert.Equal(10, frames);
        Assert.True(EngineLoop.RunUntil(() => hero.DamageStatistics > 0, 50));
        Assert.True(ais.Exists(x => x.GetAttrib(EPA.HP_CURRENT) < x.GetAttrib(EPA.HP_MAX)));

        // the shuriken (as a skill pick gives it) circles the hero: blades 1.5 from it reach the AI players
        Release("Attack");
        hero.AddSkillItem((int)ESkillType.Poison);
        WalkTo(hero, 4f, -1.5f);
        WalkTo(hero, 0f, -1.5f);
        int damage = hero.DamageStatistics;
        Assert.True(EngineLoop.RunUntil(() => hero.DamageStatistics > damage, 200));
    }

    [Fact]
    public void SkinSkillCoolsDownBuffsExpireAndPickupsGiveTheirGoods()
    {
        GameStart.SignUp("opskinner");
        // buy the skin 2001 (skill: buff 4001 run, MOVE_SPEED +500‰ for 5 s; cool-down 15 s) and wear it
        bool done = false;
        MainScript.Instance.Request(new RequestBuyShopItemCmd((int)EShopType.Gem, 0, 1), (string err, Response r) => done = true);
        EngineLoop.RunUntil(() => done && Singleton<PlayerDataManager>.Instance.BackPack.FindItemWithBase(2001) != null, 500);
        done = false;
        MainScript.Instance.Request(new RequestUpdateSkinItemEquipedCmd(Singleton<PlayerDataManager>.Instance.BackPack.FindItemWithBase(2001).Key, true), (string err, Response r) => done = true);
        EngineLoop.RunUntil(() => done && Singleton<PlayerDataManager>.Instance.BackPack.FindEquipItemWithSub((int)ItemSubType.IST_Skin) != null, 500);
        GameBoot.Click("InGameMainWnd", "OnClickButtonOfflinePractice");
        GameStart.Wait<DecorationWnd>();
        GameBoot.Click("DecorationWnd", "OnClickButtonStart");
        mMain = GameStart.Wait<FightMainWnd>();
        LocalPlayer hero = Singleton<UnitManager>.Instance.LocalPlayer;
        // behind the AI players, out of their reach
        WalkTo(hero, 0f, -3f);
        int speed = hero.GetAttrib(EPA.MOVE_SPEED);
        UISprite cd = mMain.transform.Find("AnchorBottomRight/ButtonSkill/SpriteSkinCD").GetComponent<UISprite>();

        GameBoot.Click("FightMainWnd", "OnClickButtonSkill");
        Assert.Equal(speed * 3 / 2, hero.GetAttrib(EPA.MOVE_SPEED));
        EngineLoop.Run(50);
        Assert.InRange(cd.fillAmount, 0.5f, 0.99f);
        GameBoot.Click("FightMainWnd", "OnClickButtonSkill");
        Assert.Equal(1, hero.UseSkinSkillCount[4001]);
        Assert.Equal("Buff4001", mMain.transform.Find("AnchorTop/BuffGrid/4001/SpriteIcon").GetComponent<UISprite>().spriteName);
        EngineLoop.Run(205);
        Assert.Equal(speed, hero.GetAttrib(EPA.MOVE_SPEED));
        EngineLoop.Run(60);
        Assert.False(mMain.transform.Find("AnchorTop/BuffGrid/4001").gameObject.activeSelf);
        EngineLoop.Run(450);
        Assert.Equal(0f, cd.fillAmount);
        GameBoot.Click("FightMainWnd", "OnClickButtonSkill");
        Assert.Equal(2, hero.UseSkinSkillCount[4001]);

        // the item at (6, 0) gives exp or HP, the buff at (-6, 0) makes the hero 1.3 times its size for 8 s
        RandomItemBase item = Array.Find(UnityEngine.Object.FindObjectsOfType<RandomItemBase>(), x => x.transform.position.x > 0f);
        ERandomItemType type = item.ItemType;
        hero.AddHP(-300);
        WalkTo(hero, 6f, -3f);
        WalkTo(hero, 6f, -1f);
        Assert.Equal(1, hero.Drops[(int)type]);
        if (type == ERandomItemType.Exp)
            Assert.Equal("30/100", Label(mMain, "AnchorTop/LabelExp"));
        else
            Assert.Equal(900, hero.GetAttrib(EPA.HP_CURRENT));
        WalkTo(hero, 6f, -3f);
        WalkTo(hero, -6f, -3f);
        WalkTo(hero, -6f, -1f);
        Assert.Equal(1, hero.Drops[(int)ERandomItemType.Buff]);
        Assert.Equal(1.3f, hero.Transform.localScale.x, 2);
        EngineLoop.Run(400);
        Assert.Equal(1f, hero.Transform.localScale.x, 2);
    }

    [Fact]
    public void KillsLevelTheHeroUpAndThePickedSkillApplies()
    {
        LocalPlayer hero = Practice("opleveller");

        Assert.True(ShootFromTheSide(hero, () => hero.Level > 1));
        Release("Attack");
        Assert.True(hero.KillerCount > 0);
        Assert.Equal("Lv." + hero.Level, Label(mMain, "AnchorTop/LabelLevel"));
        FightRandomSkillWnd pick = GameStart.Wait<FightRandomSkillWnd>();
        GameObject card = pick.transform.Find("AnchorBottom/Grid/Skill0").gameObject;
        int id = UnityTools.GetUserData<SkillBase>(card).ID;

        card.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, hero.UpSkillCount[id]);
        Assert.True(hero.ContainsSkill(id) || id == (int)ESkillType.SpringBoard);
    }

    [Fact]
    public void KilledAiDiesAndRevivesProtectedWhileTheKillScoresAndShowsInTheFeed()
    {
        LocalPlayer hero = Practice("opkiller");

        Assert.True(ShootFromTheSide(hero, () => hero.KillerCount > 0));
        Release("Attack");
        FightKillerWnd feed = GameStart.Wait<FightKillerWnd>();
        Assert.Equal(hero.PlayerData.Name, Label(feed, "AnchorLeft/Grid/ItemControl(Clone)/Sprite/LabelAttackerName"));
        string victim = Label(feed, "AnchorLeft/Grid/ItemControl(Clone)/Sprite/LabelDeadName");
        Unit dead = Singleton<UnitManager>.Instance.EnemyInfos.Find(x => x.Dead && ((Player)x).PlayerData.Name == victim);
        Assert.NotNull(dead);
        Assert.False(dead.UnitNameBox.gameObject.activeSelf);
        Assert.True(hero.Fraction > 0);
        // the ranking refreshes once a second
        Assert.True(EngineLoop.RunUntil(() => Label(mMain, "AnchorTopRight/RankTurbulence/PlayerRank/LabelFraction") == hero.Fraction.ToString(), 100));

        // back after 2 s, whole, under the respawn buff 4000 (untouchable for 3 s)
        Assert.True(EngineLoop.RunUntil(() => !dead.Dead, 100));
        Assert.Equal(dead.GetAttrib(EPA.HP_MAX), dead.GetAttrib(EPA.HP_CURRENT));
        Assert.True(dead.ActionStatus.IsGod);
        Assert.True(dead.UnitNameBox.gameObject.activeSelf);
        EngineLoop.Run(160);
        Assert.DoesNotContain(dead.BuffManager.BuffList, x => x.ID == 4000);
    }

    [Fact]
    public void HudShowsTheTimeRankingAndPlayerCountAndQuitLeadsBackToTheLobby()
    {
        Practice("opwatcher");

        // the loading screen covers the first 2 s of the 180; the AI players come at 3, 4 and 5 s
        Assert.Equal("02 : 58", Label(mMain, "AnchorTopLeft/LabelTime"));
        EngineLoop.RunUntil(() => Label(mMain, "AnchorTopLeft/LabelPlayerCount") == "4", 500);
        Assert.Equal("02 : 55", Label(mMain, "AnchorTopLeft/LabelTime"));
        List<string> names = new List<string>();
        foreach (Unit unit in Singleton<UnitManager>.Instance.UnitInfos)
            names.Add(((Player)unit).PlayerData.Name);
        for (int i = 0; i < 4; i++)
            Assert.Contains(Label(mMain, "AnchorTopRight/RankTurbulence/OtherRank/Rank" + i + "/LabelName"), names);

        GameBoot.Click("FightMainWnd", "OnClickButtonQuit");
        GameStart.Wait<MessageWnd>();
        GameBoot.Click("MessageWnd", "OnClickButtonConfirm");
        GameStart.Wait<FightTurbulenceWnd>();
        GameBoot.Click("FightTurbulenceWnd", "OnClickButtonBack");
        GameStart.Wait<InGameMainWnd>();
        Assert.Null(BaseLevel.Instance as OfflineTurbulenceLevel);

        // a load asked for while another runs takes its place, and the loading ends
        LoadingHelper.LoadScene(6001);
        LoadingHelper.LoadScene(3000);
        GameStart.Wait<InGameMainWnd>();
        EngineLoop.Run(150);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MainLevel>());
        Assert.False(LoadingHelper.IsLoading);
        Assert.Empty(TNet.TNManager.mInstance.mLoadingLevel);
        Assert.Null(MainScript.Instance.GetComponent<LoadingHelper>());
    }

    [Fact]
    public void TimeLimitEndsTheMatch()
    {
        LocalPlayer hero = Practice("optimer");
        // behind the AI players, out of their reach, for the 180 s
        WalkTo(hero, 0f, -3f);

        // the last 10 s count down in the big label
        for (int i = 0; i < 9000 && Label(mMain, "AnchorTopLeft/LabelTimeEnd") == string.Empty; i++)
            EngineLoop.Frame();
        Assert.Equal(string.Empty, Label(mMain, "AnchorTopLeft/LabelTime"));
        Assert.Equal("10", Label(mMain, "AnchorTopLeft/LabelTimeEnd"));
        Assert.True(EngineLoop.RunUntil(() => !Window<FightMainWnd>.Exist, 500));
        Assert.False(hero.Dead);
        Assert.Equal(180, (int)BaseLevel.Instance.LevelTime);
        GameStart.Wait<FightTurbulenceWnd>();
    }

    [Fact]
    public void HeroDeathEndsTheMatchAndTheServersRewardShows()
    {
        LocalPlayer hero = Practice("oploser");

        // in front of the AI players
        Drag("Move", 0f, 70f);
        EngineLoop.Run(20);
        Release("Move");
        Assert.True(EngineLoop.RunUntil(() => hero.Dead, 3000));
        Assert.False(Window<FightMainWnd>.Exist);
        FightTurbulenceWnd result = GameStart.Wait<FightTurbulenceWnd>();
        EngineLoop.RunUntil(() => Label(result, "AnchorCenter/LabelGold") != string.Empty, 500);
        int rank = SceneHelper.RankDatas.FindIndex(x => x.ID == hero.TNObject.uid) + 1;
        Assert.InRange(rank, 1, 4);
        Assert.Equal("离线练习", Label(result, "AnchorCenter/LabelName"));
        // LevelSetup 6001: 50 gold for finishing (and 5 gem for first place)
        Assert.Equal("金币", Label(result, "AnchorCenter/LabelMoney"));
        Assert.Equal("50", Label(result, "AnchorCenter/LabelGold"));

        GameBoot.Click("FightTurbulenceWnd", "OnClickButtonBack");
        InGameMainWnd lobby = GameStart.Wait<InGameMainWnd>();
        EngineLoop.RunUntil(() => Label(lobby, "AnchorTopLeft/ButtonGold/LabelGold") == "1050", 200);
        Assert.Equal("1050", Label(lobby, "AnchorTopLeft/ButtonGold/LabelGold"));
    }
}
