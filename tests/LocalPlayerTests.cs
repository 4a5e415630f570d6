using UnityEngine;
using Xunit;

/// <summary>
/// The local hero (prefab Hero/1000, level row 1000: MoveSpeed 5 units/s, RotationSpeed 720°/s) in an
/// offline fight: input, jumps, levels, kills, pickups, the skin skill, and the AI's death and revival.
/// </summary>
public class LocalPlayerTests
{
    private LocalPlayer Player()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);
        return player;
    }

    [Fact]
    public void MoveStickRunsAndTurnsTheHero()
    {
        LocalPlayer player = Player();

        InputHelper.DeltaMove = new Vector2(1f, 0f);
        EngineLoop.Run(50);
        Assert.Equal(5f, player.Transform.position.x, 1);
        Assert.Equal(90f, player.Transform.eulerAngles.y, 1);
        Assert.True(player.Animator.GetBool("Move"));
        Assert.Equal(1f, player.Animator.GetFloat("VelocityZ"), 2);

        InputHelper.DeltaMove = Vector2.zero;
        EngineLoop.Run(5);
        Assert.False(player.Animator.GetBool("Move"));
        Assert.Equal(Vector3.zero, player.Rigidbody.velocity);
    }

    [Fact]
    public void SpringBoardJumpsAndLandsOnTheGround()
    {
        LocalPlayer player = Player();
        Assert.True(player.IsGrounded);

        // MixBase.ThroughWall (0, 500, 600): 5 units/s up, 6 forward.
        player.AddSkillItem((int)ESkillType.SpringBoard);
        EngineLoop.Run(10);
        Assert.False(player.IsGrounded);
        Assert.True(player.Transform.position.y > 0f);
        EngineLoop.Run(60);
        Assert.True(player.IsGrounded);
        Assert.Equal(0f, player.Transform.position.y);
        Assert.True(player.Transform.position.z > 5f);
    }

    [Fact]
    public void LevelUpGivesASkillPick()
    {
        LocalPlayer player = Player();
        Window<FightMainWnd>.Open();

        player.AddExp(120);
        Assert.Equal(2, player.Level);
        Assert.Equal(1100, player.GetAttrib(EPA.HP_MAX));
        Assert.True(Window<FightRandomSkillWnd>.Exist);

        // Pick the first card.
        GameObject card = Window<FightRandomSkillWnd>.Instance.transform.Find("AnchorBottom/Grid/Skill0").gameObject;
        card.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        int id = UnityTools.GetUserData<SkillBase>(card).ID;
        Assert.True(player.ContainsSkill(id) || id == (int)ESkillType.SpringBoard);
        Assert.Equal(1, player.UpSkillCount[id]);
        Assert.False(Window<FightRandomSkillWnd>.Exist);
    }

    [Fact]
    public void KillCreditUsesTheVictimsRowAndShowsInTheKillFeed()
    {
        LocalPlayer player = Player();

        // Victim hero 1003 at level 5: WasKillerExp 40; own KillExp 50; score 500‰ of the 90 exp.
        player.UnitInfo.RPCKiller(1003, 5, "Bot");
        Assert.Equal(1, player.KillerCount);
        Assert.Equal(45, player.Fraction);
        Assert.Equal(1, player.KillerHeroCount[1003]);
        Assert.Equal(new[] { 5 }, player.KillerHightHeroCount);
        Assert.True(Window<FightKillerWnd>.Exist);
    }

    [Fact]
    public void PickupGivesExpOnceAndCountsAsADrop()
    {
        LocalPlayer player = Player();

        Object.Instantiate(Resources.Load<GameObject>("RandomItem/Exp"), new Vector3(1f, 0f, 0f), Quaternion.identity);
        EngineLoop.Run(2);
        Assert.Equal(1, player.Drops[(int)ERandomItemType.Exp]);
        Assert.Empty(Object.FindObjectsOfType<RandomItemBase>());
        // MixBase.RandomExp 30 of the 100 the next level needs
        player.AddExp(69);
        Assert.Equal(1, player.Level);
        player.AddExp(1);
        Assert.Equal(2, player.Level);
    }

    [Fact]
    public void SkinSkillButtonCastsTheEquippedSkinsBuff()
    {
        FightSetup.Start();
        Item skin = new Item();
        skin.Key = 1;
        skin.BaseID = 2002;
        skin.Attrib.Equiped = (int)EItemEquipState.Equipment;
        Singleton<PlayerDataManager>.Instance.BackPack.Items[1] = skin;
        Singleton<PlayerDataManager>.Instance.Data.Init();
        FightMainWnd mainWnd = Window<FightMainWnd>.Open();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);
        // The cool-down sprite of the window prefab starts empty.
        UnityTools.GetComponent<UISprite>(mainWnd, "AnchorBottomRight/ButtonSkill/SpriteSkinCD").fillAmount = 0f;

        mainWnd.gameObject.SendMessage("OnClickButtonSkill", mainWnd.gameObject, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, player.UseSkinSkillCount[4002]);
        // Skin 2002: Damage +10; its buff 4002: +500‰
        Assert.Equal(165, player.GetAttrib(EPA.DAMAGE));
    }

    [Fact]
    public void DeadAiRevivesAfterTwoSecondsUnderTheRespawnBuff()
    {
        FightSetup.Start();
        Player ai = FightSetup.Spawn<Player>("Hero/1001_AI", 20f);
        EngineLoop.Run(1);

        ai.AddHP(-5000);
        Assert.True(ai.Dead);
        EngineLoop.Run(101);
        Assert.False(ai.Dead);
        Assert.Equal(1000, ai.GetAttrib(EPA.HP_CURRENT));
        Assert.True(ai.ActionStatus.IsGod);
        Assert.Contains(ai.BuffManager.BuffList, x => x.ID == 4000);
    }
}
