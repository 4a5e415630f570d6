using UnityEngine;
using Xunit;

/// <summary>
/// Action data (Action/1000: the hero's "Attack", a muzzle effect and an arrow at 30% of its 0.5 s) and
/// what fires from it: hit volumes, the shuriken blades and pets.
/// </summary>
public class ActionTests
{
    [Fact]
    public void ActionDataLoadsAndAnAttackCopyIsDeep()
    {
        Data.UnitActionInfo info = Singleton<ActionManager>.Instance.GetUnitActionInfo(1000);
        Data.Action attack = info.GetActionGroup(0).GetAction(Animator.StringToHash("Attack"));
        Assert.Null(info.GetActionGroup(7));
        Assert.Null(Singleton<ActionManager>.Instance.GetUnitActionInfo(424242));
        Assert.Equal(Data.EEvent.PlayEffect, attack.Events[0].EventType);

        Data.AttackDef def = attack.AttackDefs[0];
        Data.AttackDef copy = def.Clone();
        copy.Path[1].Z = 5;
        Assert.Equal(Data.EHitDefnitionFrame.Cuboid, copy.FramType);
        Assert.Equal(1000, def.Path[1].Z);
        Assert.Equal(-1, copy.SkillLevel);
        Assert.Equal(60, ((Data.FrameCuboid)copy.AttackType).Width);
    }

    [Fact]
    public void AttackFiresItsEffectAndArrowAtTheTriggerTime()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);

        InputHelper.Attack = true;
        InputHelper.DeltaAttack = new Vector2(0f, 1f);
        EngineLoop.Frame();
        InputHelper.Attack = false;
        // 30% of 0.5 s: the arrow comes in the 8th frame after the attack began.
        EngineLoop.Run(7);
        Assert.Equal(0, player.HitDefinition);
        Assert.Empty(System.Array.FindAll(Object.FindObjectsOfType<Transform>(), x => x.name.StartsWith("Fx_Muzzle")));
        EngineLoop.Frame();
        Assert.Equal(1, player.HitDefinition);
        Assert.Single(System.Array.FindAll(Object.FindObjectsOfType<Transform>(), x => x.name.StartsWith("Fx_Muzzle")));
    }

    [Fact]
    public void ArrowHitsTheEnemyInFrontOnceAndCountsTheDamage()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        Player enemy = FightSetup.Spawn<Player>("Hero/1001_AI", 4f);
        EngineLoop.Run(1);
        enemy.ActionStatus.IsGod = false;
        player.BuffManager.Apply(EPA.CRITICAL, 0, -100);

        InputHelper.Attack = true;
        InputHelper.DeltaAttack = new Vector2(0f, 1f);
        EngineLoop.Frame();
        InputHelper.Attack = false;
        EngineLoop.Run(50);

        Assert.Equal(900, enemy.GetAttrib(EPA.HP_CURRENT));
        Assert.Equal(100, player.DamageStatistics);
        Assert.Equal(0, player.HitDefinition);
    }

    [Fact]
    public void ShurikenBladesCircleTheOwnerAndHitWhatTheyTouch()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        Player enemy = FightSetup.Spawn<Player>("Hero/1001_AI", 0f);
        enemy.Transform.position = new Vector3(-1.5f, 0f, 0f);
        EngineLoop.Run(1);
        enemy.ActionStatus.IsGod = false;
        player.BuffManager.Apply(EPA.CRITICAL, 0, -100);

        player.AddSkillItem((int)ESkillType.Poison);
        EngineLoop.Run(5);
        ShurikenComponent shuriken = Object.FindObjectsOfType<ShurikenComponent>()[0];
        Assert.Equal(player.Transform.position, shuriken.transform.position);
        Assert.Equal(900, enemy.GetAttrib(EPA.HP_CURRENT));
    }

    [Fact]
    public void PetSkillBindsAPetToTheOwnersSlot()
    {
        FightSetup.Start();
        LocalPlayer player = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        EngineLoop.Run(1);

        player.AddSkillItem((int)EUnitGUID.PetChicken);
        Pet pet = (Pet)Object.FindObjectsOfType<UnitInfo>()[1].Unit;
        Assert.Same(player, pet.ParentOwner);
        Assert.Same(player.Transform.Find("Pet").GetChild(0), pet.Transform.parent);
        Assert.Equal(EUnitCamp.FRIEND, pet.UnitCamp);
        Assert.Equal(30, pet.GetAttrib(EPA.DAMAGE));

        // The pet's attack loops once a second and never hits its owner.
        EngineLoop.Run(60);
        Assert.Equal(1000, player.GetAttrib(EPA.HP_CURRENT));
    }
}
