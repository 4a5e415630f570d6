/*
 * Target starts a fresh fight with the attacker and a target, runs one frame, then lowers the
 * attacker's CRITICAL by 100 so hits come out NORMAL unless a test raises it again. Each test then
 * changes attributes through the BuffManagers and checks what MathUtility.CalculateCombat returns
 * and deals, the third argument being a per-mille modulus on the damage.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// MathUtility.CalculateCombat between a level-1 hero 1000 (Damage 100, CriticalDamage 1500‰) and a
/// target, with attributes changed through the units' BuffManagers; AttribHelper; the random skill roll.
/// </summary>
public class CombatTests
{
    /// <summary>
    /// Set by Target; the tests that build their own data or fight never read it.
    /// </summary>
    private LocalPlayer mAttacker;

    private Player Target(string prefab)
    {
        FightSetup.Start();
        mAttacker = FightSetup.Spawn<LocalPlayer>("Hero/1000", 0f);
        Player target = FightSetup.Spawn<Player>(prefab, 3f);
        EngineLoop.Run(1);
        mAttacker.BuffManager.Apply(EPA.CRITICAL, 0, -100);
        return target;
    }

    [Fact]
    public void NormalHitTakesOffTheTargetsReductionAndReliefThenScalesByTheModulus()
    {
        Player target = Target("Hero/1001_AI");
        target.BuffManager.Apply(EPA.DAMAGE_RELIEF, 0, 250);
        // the attacker's own reduction is no part of what it deals
        mAttacker.BuffManager.Apply(EPA.DAMAGE_REDUCTION, 0, 1000);

        int damage;
        Assert.Equal(ECombatResult.NORMAL, MathUtility.CalculateCombat(mAttacker, target, 1500, out damage));
        // 100 - 100*250/1250 = 80, times 1.5
        Assert.Equal(120, damage);

        // At 1‰ the 80 becomes 0.08, yet the damage is 1 rather than 0.
        MathUtility.CalculateCombat(mAttacker, target, 1, out damage);
        Assert.Equal(1, damage);

        // 100 - 100*250/1250 = 80, then 80 - 80*250/1250 = 64, times 1.5
        target.BuffManager.Apply(EPA.DAMAGE_REDUCTION, 0, 250);
        MathUtility.CalculateCombat(mAttacker, target, 1500, out damage);
        Assert.Equal(96, damage);
    }

    [Fact]
    public void CriticalHitAddsTheCriticalDamage()
    {
        Player target = Target("Hero/1001_AI");
        mAttacker.BuffManager.Apply(EPA.CRITICAL, 0, 1000);

        int damage;
        Assert.Equal(ECombatResult.CRITICAL, MathUtility.CalculateCombat(mAttacker, target, 1000, out damage));
        // The base 100 plus 1500‰ of it as critical damage gives 250 at a 1000‰ modulus.
        Assert.Equal(250, damage);
    }

    [Fact]
    public void ShieldHalvesTheDamageOnlyWhileTheTargetStands()
    {
        // Hero 1003 has the shield (JuDun) as its passive skill; MixBase.ForShield is 500‰.
        Player target = Target("Hero/1003_AI");
        Assert.True(target.ContainsSkill(ESkillType.JuDun));

        int damage;
        MathUtility.CalculateCombat(mAttacker, target, 1000, out damage);
        Assert.Equal(50, damage);

        // Once the Move flag is set the target is no longer standing, so the shield stops halving
        // the 100.
        target.Animator.SetBool("Move", true);
        MathUtility.CalculateCombat(mAttacker, target, 1000, out damage);
        Assert.Equal(100, damage);
    }

    [Fact]
    public void VampireHealsTheAttackerAndReboundHurtsIt()
    {
        Player target = Target("Hero/1001_AI");
        // Hero 1000 has 1000 HP, so this leaves 500 and room for the lifesteal to show.
        mAttacker.AddHP(-500);
        mAttacker.BuffManager.Apply(EPA.VAMPIRE, 0, 500);
        target.BuffManager.Apply(EPA.INJURY_REBOUND, 0, 200);

        int damage;
        MathUtility.CalculateCombat(mAttacker, target, 1000, out damage);
        // +50 lifesteal, -20 rebound
        Assert.Equal(530, mAttacker.GetAttrib(EPA.HP_CURRENT));
    }

    [Fact]
    public void AttribHelperMergesEquipmentOntoTheLevelRowAndClearsAllButNextExp()
    {
        // The level-1 row of hero 1000 is copied into a new PlayerAttrib and equipment 2001's
        // attributes are added on top.
        PlayerAttrib attrib = AttribHelper.AttribCopy(new PlayerAttrib(), Singleton<PlayerAttribManager>.Instance.GetItem(1000, 1));
        AttribHelper.AttribMerger(attrib, AttribHelper.CalcPlayerAttrib(Singleton<EquipAttribManager>.Instance.GetItem(2001)));
        Assert.Equal(5500, attrib.MoveSpeed);
        Assert.Equal(1000, attrib.HPMax);
        Assert.Equal(100, attrib.NextExp);

        AttribHelper.AttribClear(attrib);
        Assert.Equal(0, attrib.MoveSpeed);
        Assert.Equal(100, attrib.NextExp);
    }

    [Fact]
    public void RandomSkillsLeaveOutTheSkillsThePlayerHasAtTheTopLevel()
    {
        // An AI player with no local player in the fight: the roll looks at the AI's own skills.
        FightSetup.Start();
        Player ai = FightSetup.Spawn<Player>("Hero/1001_AI", 0f);
        // Three picks raise LianShe from none to level 3, the level the roll treats as the top.
        for (int i = 0; i < 3; i++)
            ai.AddSkillItem((int)ESkillType.LianShe);
        Assert.Equal(3, ai.SkillPackage.Items[(int)ESkillType.LianShe].Level);

        // The roll is random, so it is repeated: every roll must give three non-null skills, none
        // of them LianShe.
        for (int i = 0; i < 20; i++)
        {
            SkillBase[] skills = MathUtility.GetRandomSkillBase(ai);
            Assert.Equal(3, System.Array.FindAll(skills, x => x != null).Length);
            Assert.DoesNotContain(skills, x => x.ID == (int)ESkillType.LianShe);
        }
    }
}
