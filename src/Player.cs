/*
 * Builds a player's stats from three layers and applies them to play. Base per-level table values
 * plus equipment and weapon bonuses are merged into mMainAttrib. Skill bonuses are summed into a
 * per-mille multiplier and a flat add. GetAttrib combines the layers and passes the result through
 * BuffManager. The same stats drive HP and death, experience and level-ups, kill rewards, timed
 * invulnerability, respawn placement and the equipment models attached under EquipSlot children.
 * UpdateAttributes is the hub: the data setter, Init and UpLevel all call it, and it must run
 * before anything reads HP_MAX.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 角色控制器
/// </summary>
public class Player : Unit
{
    /// <summary>
    /// 角色数据
    /// </summary>
    protected PlayerData mPlayerData;
    /// <summary>
    /// 目前
    /// </summary>
    protected int mCurHP;
    /// <summary>
    /// 目前经验
    /// </summary>
    protected int mCurExp;
    /// <summary>
    /// 分数
    /// </summary>
    protected int mFraction;
    /// <summary>
    /// 击杀次数
    /// </summary>
    protected int mKillerCount;

    /// <summary>
    /// 无敌特效
    /// </summary>
    protected Transform mGodEffect;
    /// <summary>
    /// 主属性
    /// </summary>
    protected PlayerAttrib mMainAttrib = new PlayerAttrib();
    /// <summary>
    /// 技能附加属性-百分比加成
    /// </summary>
    protected PlayerAttrib mSkillAttribMultiply = new PlayerAttrib();
    /// <summary>
    /// 技能附加属性-数值加成
    /// </summary>
    protected PlayerAttrib mSkillAttribAdd = new PlayerAttrib();

    /// <summary>
    /// 构造函数
    /// </summary>
    public Player(UnitInfo unitInfo)
        : base(unitInfo)
    {

    }

    /// <summary>
    /// 分数
    /// </summary>
    public int Fraction
    {
        get { return mFraction; }
        set { mFraction = value; }
    }

    /// <summary>
    /// 击杀次数
    /// </summary>
    public int KillerCount
    {
        get { return mKillerCount; }
        set { mKillerCount = value; }
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
    public PlayerData PlayerData
    {
        set
        {
            // The order matters here. The data is initialised before UpdateAttributes reads its
            // backpack, and attributes are rebuilt before AddHP so that HP_MAX is known. AddHP
            // adds HP_MAX to the current HP and clamps the sum, so the player ends at full health
            // whatever mCurHP held before.
            mPlayerData = value;
            mPlayerData.Init();

            UpdateAttributes();

            //设置生命值
            AddHP(GetAttrib(EPA.HP_MAX));

            //装备物品
            Equip();
        }
        // This can still be null before the setter or UpdateAttributes has run; UpdateAttributes
        // fills it with a randomly named default.
        get { return mPlayerData; }
    }

    public override void Init()
    {
        base.Init();

        UpdateAttributes();

        // Current HP is set directly rather than through AddHP, so this path does no death check,
        // no name-box refresh and no base.AddHP call.
        mCurHP = GetAttrib(EPA.HP_MAX);

        Equip();
    }

    public override void Start()
    {
        base.Start();

        // AI players are driven as non-local units with a constant forward velocity (VelocityZ 1,
        // VelocityX 0). Human players pass their own IsMine flag to the animator instead.
        if (AIEnable)
        {
            mAnimator.SetBool("IsMine", false);
            mAnimator.SetBool("AIEnable", true);
            mAnimator.SetFloat("VelocityX", 0.0f);
            mAnimator.SetFloat("VelocityZ", 1.0f);
        }
        else
        {
            mAnimator.SetBool("IsMine", IsMine);
            mAnimator.SetBool("AIEnable", false);
        }

        if (AIEnable)
        {
            // AI players spawn in invulnerability state 1, which OnGodEffect ends after 5 seconds
            // for AI.
            OnGodEffect(1);
        }

        Transform tempShadow = mTransform.Find("Shadow");
        if (tempShadow != null)
        {
            // The blob shadow child is shown only when the quality setting is above zero.
            UnityTools.SetActive(tempShadow, GameSettingHelper.GameSettingQuality > 0);
        }
    }

    public override void FixedUpdate(float deltaTime)
    {
        // Pickups are collected only by the local, living player. All colliders on the RandomBuff
        // layer within a sphere of radius mUnitInfo.MagnetScale are found, and each one carrying a
        // RandomItemBase is triggered with this player.
        if (IsMine)
        {
            if (!mDead)
            {
                Collider[] colliders = Physics.OverlapSphere(mTransform.position, mUnitInfo.MagnetScale, LayerMaskHelper.GetLayerMask("RandomBuff"));
                if (colliders.Length > 0)
                {
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        RandomItemBase temp = colliders[i].GetComponent<RandomItemBase>();
                        if (temp != null)
                        {
                            temp.OnTrigger(this);
                        }
                    }
                }
            }
        }

        base.FixedUpdate(deltaTime);
    }

    public override void UpdateAttributes()
    {
        // Without assigned data a fresh PlayerData is made, named by a random entry from
        // RandomNameManager. Random.Range with ints excludes the upper bound, so the index stays
        // inside the array whenever the array has entries.
        if (mPlayerData == null)
        {
            mPlayerData = new PlayerData();
            mPlayerData.Name = Singleton<RandomNameManager>.Instance.GetAllItem()[Random.Range(0, Singleton<RandomNameManager>.Instance.GetAllItem().Length)].Name;
        }

        // The level table is keyed by unit ID and current level. Its entry is copied into
        // mMainAttrib as the base that the equipment and weapon bonuses below are merged onto.
        PlayerAttrib tempPlayerAttrib = Singleton<PlayerAttribManager>.Instance.GetItem(UnitID, Level);
        if (tempPlayerAttrib != null)
        {
            mMainAttrib = AttribHelper.AttribCopy(mMainAttrib, tempPlayerAttrib);
        }

        //遍历装备属性
        List<Item> tempEquipItems = mPlayerData.Packages.BackPack.FindEquipItems();
        // Each equipped backpack item's EquipAttrib is converted to player attributes and merged
        // in. Items with no EquipAttrib are skipped.
        foreach (Item item in tempEquipItems)
        {
            EquipAttrib tempEquipAttrib = item.ToEquipItem().EquipAttrib;
            if (tempEquipAttrib == null)
            {
                continue;
            }

            //属性合并
            mMainAttrib = AttribHelper.AttribMerger(mMainAttrib, AttribHelper.CalcPlayerAttrib(tempEquipAttrib));
        }

        //遍历武器属性
        if (mCurrentWeapon != null)
        {
            // Weapon bonuses are looked up in the equip-attribute table by the weapon's ID, not
            // taken from a backpack item.
            EquipAttrib tempEquipAttrib = Singleton<EquipAttribManager>.Instance.GetItem(mCurrentWeapon.ID);
            if (tempEquipAttrib != null)
            {
                //属性合并
                mMainAttrib = AttribHelper.AttribMerger(mMainAttrib, AttribHelper.CalcPlayerAttrib(tempEquipAttrib));
            }

            //刷新使用武器的动作组
            if (mCurrentWeapon.ActionGround > 0)
            {
                // The action group is switched only for positive values, so 0 keeps the current
                // group.
                mActionStatus.ChangeActionGroup(mCurrentWeapon.ActionGround);
            }

            //刷新武器动画该控制器
            if (!string.IsNullOrEmpty(mCurrentWeapon.AnimatorOverrideController))
            {
                // The override controller is loaded by resource path only when its name differs
                // from the current controller's name, so repeated updates do not reload it. If the
                // load returns null, the current controller stays.
                if (mAnimator != null && mAnimator.runtimeAnimatorController.name != mCurrentWeapon.AnimatorOverrideController)
                {
                    AnimatorOverrideController tempController = Resources.Load<AnimatorOverrideController>(mCurrentWeapon.AnimatorOverrideController);
                    if (tempController != null)
                    {
                        mAnimator.runtimeAnimatorController = tempController;
                    }
                }
            }
        }

        //遍历角色被动技能
        if (mUnitBase.ProfessionalSkill != null)
        {
            foreach (int id in mUnitBase.ProfessionalSkill)
            {
                // A skill is added only when it is missing, so repeated UpdateAttributes calls
                // never duplicate passive skills.
                if (!ContainsSkill(id))
                {
                    //添加角色被动技能
                    AddSkillItem(id);
                }
            }
        }

        // This runs on every UpdateAttributes call made while the level is exactly 10. Missing
        // advanced skills are added, and the advanced effect is spawned on the player and
        // despawned after 3 seconds.
        if (Level == 10)
        {
            if (mUnitBase.AdvancedSkill != null)
            {
                //遍历角色进阶技能
                foreach (int id in mUnitBase.AdvancedSkill)
                {
                    if (!ContainsSkill(id))
                    {
                        //添加角色进阶技能
                        AddSkillItem(id);
                    }
                }
            }

            //播放进阶提示特效
            PoolPrefabHelper.DespawnPrefab(PoolPrefabHelper.SpawnPrefab("Fx_AdvancedSkill", mTransform.position,
                mTransform.rotation, mTransform), 3f);
        }
        else if (Level == 20)
        {
            // Reaching level 20 ends the match as a loss, but only for the local human player. The
            // online level is checked before the offline one, so at most one OnLose call is made.
            if (IsMine && !AIEnable)
            {
                //游戏GameOver
                if (OnlineTurbulenceLevel.Instance != null)
                {
                    OnlineTurbulenceLevel.Instance.OnLose();
                }
                else if (OfflineTurbulenceLevel.Instance != null)
                {
                    OfflineTurbulenceLevel.Instance.OnLose();
                }
            }
        }

        if (UnitNameBox != null)
        {
            UnitNameBox.SetName(mPlayerData.Name);
        }

        // The base update runs last, after mMainAttrib holds its final merged values.
        base.UpdateAttributes();
    }

    public override void UpdateSkillAttributes()
    {
        // Skill bonuses are rebuilt from scratch on every call. Each skill's arrays add index 0 to
        // the per-mille multiplier and index 1 to the flat add. For example, Damage {100, 5} and
        // {200, 10} give a multiplier of 300 and an add of 15.
        AttribHelper.AttribClear(mSkillAttribMultiply);
        AttribHelper.AttribClear(mSkillAttribAdd);

        foreach (SkillItem item in mSkillPackage.Items.Values)
        {
            // Skill items without a SkillBase contribute nothing.
            if (item.SkillBase == null)
            {
                continue;
            }

            // Each bonus array is read only when non-null. A non-null array must hold at least two
            // entries, since indices 0 and 1 are both read.
            if (item.SkillBase.Damage != null)
            {
                mSkillAttribMultiply.Damage = mSkillAttribMultiply.Damage + item.SkillBase.Damage[0];
                mSkillAttribAdd.Damage = mSkillAttribAdd.Damage + item.SkillBase.Damage[1];
            }

            if (item.SkillBase.DamageReduction != null)
            {
                mSkillAttribMultiply.DamageReduction = mSkillAttribMultiply.DamageReduction + item.SkillBase.DamageReduction[0];
                mSkillAttribAdd.DamageReduction = mSkillAttribAdd.DamageReduction + item.SkillBase.DamageReduction[1];
            }

            if (item.SkillBase.DamageRelief != null)
            {
                mSkillAttribMultiply.DamageRelief = mSkillAttribMultiply.DamageRelief + item.SkillBase.DamageRelief[0];
                mSkillAttribAdd.DamageRelief = mSkillAttribAdd.DamageRelief + item.SkillBase.DamageRelief[1];
            }

            if (item.SkillBase.HPMax != null)
            {
                mSkillAttribMultiply.HPMax = mSkillAttribMultiply.HPMax + item.SkillBase.HPMax[0];
                mSkillAttribAdd.HPMax = mSkillAttribAdd.HPMax + item.SkillBase.HPMax[1];
            }

            if (item.SkillBase.Critical != null)
            {
                mSkillAttribMultiply.Critical = mSkillAttribMultiply.Critical + item.SkillBase.Critical[0];
                mSkillAttribAdd.Critical = mSkillAttribAdd.Critical + item.SkillBase.Critical[1];
            }

            if (item.SkillBase.CriticalDamage != null)
            {
                mSkillAttribMultiply.CriticalDamage = mSkillAttribMultiply.CriticalDamage + item.SkillBase.CriticalDamage[0];
                mSkillAttribAdd.CriticalDamage = mSkillAttribAdd.CriticalDamage + item.SkillBase.CriticalDamage[1];
            }

            if (item.SkillBase.RevertExp != null)
            {
                mSkillAttribMultiply.RevertExp = mSkillAttribMultiply.RevertExp + item.SkillBase.RevertExp[0];
                mSkillAttribAdd.RevertExp = mSkillAttribAdd.RevertExp + item.SkillBase.RevertExp[1];
            }

            if (item.SkillBase.RevertHP != null)
            {
                mSkillAttribMultiply.RevertHP = mSkillAttribMultiply.RevertHP + item.SkillBase.RevertHP[0];
                mSkillAttribAdd.RevertHP = mSkillAttribAdd.RevertHP + item.SkillBase.RevertHP[1];
            }

            if (item.SkillBase.RangeBonus != null)
            {
                mSkillAttribMultiply.RangeBonus = mSkillAttribMultiply.RangeBonus + item.SkillBase.RangeBonus[0];
                mSkillAttribAdd.RangeBonus = mSkillAttribAdd.RangeBonus + item.SkillBase.RangeBonus[1];
            }

            if (item.SkillBase.FireRate != null)
            {
                mSkillAttribMultiply.FireRate = mSkillAttribMultiply.FireRate + item.SkillBase.FireRate[0];
                mSkillAttribAdd.FireRate = mSkillAttribAdd.FireRate + item.SkillBase.FireRate[1];
            }

            if (item.SkillBase.MoveSpeed != null)
            {
                mSkillAttribMultiply.MoveSpeed = mSkillAttribMultiply.MoveSpeed + item.SkillBase.MoveSpeed[0];
                mSkillAttribAdd.MoveSpeed = mSkillAttribAdd.MoveSpeed + item.SkillBase.MoveSpeed[1];
            }

            if (item.SkillBase.RotationSpeed != null)
            {
                mSkillAttribMultiply.RotationSpeed = mSkillAttribMultiply.RotationSpeed + item.SkillBase.RotationSpeed[0];
                mSkillAttribAdd.RotationSpeed = mSkillAttribAdd.RotationSpeed + item.SkillBase.RotationSpeed[1];
            }

            if (item.SkillBase.Vampire != null)
            {
                mSkillAttribMultiply.Vampire = mSkillAttribMultiply.Vampire + item.SkillBase.Vampire[0];
                mSkillAttribAdd.Vampire = mSkillAttribAdd.Vampire + item.SkillBase.Vampire[1];
            }

            if (item.SkillBase.Scale != null)
            {
                mSkillAttribMultiply.Scale = mSkillAttribMultiply.Scale + item.SkillBase.Scale[0];
                mSkillAttribAdd.Scale = mSkillAttribAdd.Scale + item.SkillBase.Scale[1];
            }

            if (item.SkillBase.InjuryRebound != null)
            {
                mSkillAttribMultiply.InjuryRebound = mSkillAttribMultiply.InjuryRebound + item.SkillBase.InjuryRebound[0];
                mSkillAttribAdd.InjuryRebound = mSkillAttribAdd.InjuryRebound + item.SkillBase.InjuryRebound[1];
            }

            if (item.SkillBase.AttackSpeed != null)
            {
                mSkillAttribMultiply.AttackSpeed = mSkillAttribMultiply.AttackSpeed + item.SkillBase.AttackSpeed[0];
                mSkillAttribAdd.AttackSpeed = mSkillAttribAdd.AttackSpeed + item.SkillBase.AttackSpeed[1];
            }

            if (item.SkillBase.MagnetScale != null)
            {
                mSkillAttribMultiply.MagnetScale = mSkillAttribMultiply.MagnetScale + item.SkillBase.MagnetScale[0];
                mSkillAttribAdd.MagnetScale = mSkillAttribAdd.MagnetScale + item.SkillBase.MagnetScale[1];
            }
        }

        // The base call runs after both bonus sets are complete.
        base.UpdateSkillAttributes();
    }

    public override int GetAttrib(EPA idx)
    {
        // An index with no case leaves 0 here, and that 0 still passes through BuffManager.Apply.
        int tempValue = 0;

        switch (idx)
        {
            case EPA.HP_CURRENT:
                // Current HP is returned raw, with no skill or buff adjustment.
                return mCurHP;
            case EPA.HP_MAX:
                // Every stat follows the same formula: base + base × multiplier / 1000 + flat add,
                // in integer arithmetic. For example, HPMax 500 with a multiplier of 300 and an
                // add of 15 gives 500 + 150 + 15 = 665. The division truncates, so 333 × 100 /
                // 1000 contributes 33.
                tempValue = mMainAttrib.HPMax + mMainAttrib.HPMax * mSkillAttribMultiply.HPMax / 1000 +
                            mSkillAttribAdd.HPMax;
                break;
            case EPA.DAMAGE:
                tempValue = mMainAttrib.Damage + mMainAttrib.Damage * mSkillAttribMultiply.Damage / 1000 +
                            mSkillAttribAdd.Damage;
                break;
            case EPA.DAMAGE_REDUCTION:
                tempValue = mMainAttrib.DamageReduction + mMainAttrib.DamageReduction * mSkillAttribMultiply.DamageReduction / 1000 +
                            mSkillAttribAdd.DamageReduction;
                break;
            case EPA.DAMAGE_RELIEF:
                tempValue = mMainAttrib.DamageRelief + mMainAttrib.DamageRelief * mSkillAttribMultiply.DamageRelief / 1000 +
                            mSkillAttribAdd.DamageRelief;
                break;
            case EPA.CRITICAL:
                tempValue = mMainAttrib.Critical + mMainAttrib.Critical * mSkillAttribMultiply.Critical / 1000 +
                            mSkillAttribAdd.Critical;
                break;
            case EPA.CRITICAL_DAMAGE:
                tempValue = mMainAttrib.CriticalDamage + mMainAttrib.CriticalDamage * mSkillAttribMultiply.CriticalDamage / 1000 +
                            mSkillAttribAdd.CriticalDamage;
                break;
            case EPA.REVERT_EXP:
                tempValue = mMainAttrib.RevertExp + mMainAttrib.RevertExp * mSkillAttribMultiply.RevertExp / 1000 +
                            mSkillAttribAdd.RevertExp;
                break;
            case EPA.REVERT_HP:
                tempValue = mMainAttrib.RevertHP + mMainAttrib.RevertHP * mSkillAttribMultiply.RevertHP / 1000 +
                            mSkillAttribAdd.RevertHP;
                break;
            case EPA.RANGE_BONUS:
                tempValue = mMainAttrib.RangeBonus + mMainAttrib.RangeBonus * mSkillAttribMultiply.RangeBonus / 1000 +
                            mSkillAttribAdd.RangeBonus;
                break;
            case EPA.FIRE_RATE:
                tempValue = mMainAttrib.FireRate + mMainAttrib.FireRate * mSkillAttribMultiply.FireRate / 1000 +
                            mSkillAttribAdd.FireRate;
                break;
            case EPA.MOVE_SPEED:
                tempValue = mMainAttrib.MoveSpeed + mMainAttrib.MoveSpeed * mSkillAttribMultiply.MoveSpeed / 1000 +
                            mSkillAttribAdd.MoveSpeed;
                break;
            case EPA.ROTATION_SPEED:
                tempValue = mMainAttrib.RotationSpeed + mMainAttrib.RotationSpeed * mSkillAttribMultiply.RotationSpeed / 1000 + mSkillAttribAdd.RotationSpeed;
                break;
            case EPA.VAMPIRE:
                tempValue = mMainAttrib.Vampire + mMainAttrib.Vampire * mSkillAttribMultiply.Vampire / 1000 +
                            mSkillAttribAdd.Vampire;
                break;
            case EPA.SCALE:
                tempValue = mMainAttrib.Scale + mMainAttrib.Scale * mSkillAttribMultiply.Scale / 1000 +
                            mSkillAttribAdd.Scale;
                break;
            case EPA.INJURY_REBOUND:
                tempValue = mMainAttrib.InjuryRebound + mMainAttrib.InjuryRebound * mSkillAttribMultiply.InjuryRebound / 1000 + mSkillAttribAdd.InjuryRebound;
                break;
            case EPA.ATTACK_SPEED:
                tempValue = mMainAttrib.AttackSpeed + mMainAttrib.AttackSpeed * mSkillAttribMultiply.AttackSpeed / 1000 + mSkillAttribAdd.AttackSpeed;
                break;
            case EPA.MAGNET_SCALE:
                tempValue = mMainAttrib.MagnetScale + mMainAttrib.MagnetScale * mSkillAttribMultiply.MagnetScale / 1000 + mSkillAttribAdd.MagnetScale;
                break;
        }

        // Buffs adjust the combined value last, so they see skill and equipment bonuses already
        // applied.
        return BuffManager.Apply(idx, tempValue);
    }

    public override void Hurt(Unit attacker, int damage, ECombatResult result)
    {
        // Hits on a dead player are ignored entirely, with no animation and no HP change.
        if (Dead) return;

        // The hit reaction plays on animator layer 2 from the start of the clip.
        mAnimator.Play("Hit", 2, 0);

        // In a network channel, the local player's own copy defers to the base class and does not
        // change HP or send anything here.
        if (TNet.TNManager.isInChannel && IsMine)
        {
            base.Hurt(attacker, damage, result);
            return;
        }

        // Damage from a non-local attacker is also left to the base class alone.
        if (attacker != null && !attacker.IsMine)
        {
            base.Hurt(attacker, damage, result);
            return;
        }

        if (OfflineTurbulenceLevel.Instance != null)
        {
            // Only in the offline level does this path lower HP directly. A negative value goes
            // through AddHP, which can trigger death.
            AddHP(-damage);
        }

        if (UnitNameBox != null)
        {
            UnitNameBox.OnInfoPopup(result, damage);
        }

        if (TNet.TNManager.isInChannel)
        {
            // Other clients receive the combat result, the damage and the attacker's owner ID. The
            // ID is 0 when there is no attacker or the attacker has no network object.
            mTNObject.Send("RPCHurt", TNet.Target.Others, result, damage, (attacker != null && attacker.TNObject != null) ? attacker.TNObject.ownerID : 0);
        }

        base.Hurt(attacker, damage, result);
    }

    public override void AddHP(int damage)
    {
        // A positive argument heals and a negative one damages. The sum is clamped to HP_MAX, and
        // at 0 or below it triggers death. For example, with 30 of 100 HP, −50 gives −20, so HP
        // becomes 0 and OnDead runs; +90 gives 120, clamped to 100.
        int value = damage + mCurHP;

        if (value >= GetAttrib(EPA.HP_MAX))
        {
            value = GetAttrib(EPA.HP_MAX);
        }

        if (value <= 0)
        {
            mCurHP = 0;
            OnDead();
        }
        else
        {
            mCurHP = value;
        }

        // Only the local player's name box shows the HP bar values.
        if (UnitNameBox != null && IsMine)
        {
            UnitNameBox.SetHP(GetAttrib(EPA.HP_CURRENT), GetAttrib(EPA.HP_MAX));
        }

        // The base class receives the original, unclamped delta.
        base.AddHP(damage);
    }

    public override void AddExp(int value)
    {
        mCurExp += value;

        // The loop can apply several level-ups from one gain. Each pass reads NextExp again after
        // UpLevel has rebuilt the attributes for the new level. For example, NextExp 100 then 150,
        // current 90, gain 250: 340 → 240 (level 2) → 90 (level 3), which stops if level 3 needs
        // more than 90.
        while (mCurExp >= mMainAttrib.NextExp)
        {
            // Without a table entry for the next level, levelling stops and the surplus experience
            // stays stored.
            if (Singleton<PlayerAttribManager>.Instance.GetItem(UnitID, Level + 1) == null)
            {
                break;
            }

            mCurExp -= mMainAttrib.NextExp;
            UpLevel();
        }

        // The base class receives the raw gain, not the remaining experience.
        base.AddExp(value);
    }

    public override void AddFraction(int value)
    {
        //增加分数
        Fraction += value;

        // The base call runs after the local score total has been updated.
        base.AddFraction(value);
    }

    public override void AddKillerUnit(int unitID, int level, string name)
    {
        //增加击杀次数
        KillerCount++;

        // The kill count always increases, but score and experience rewards go only to the local
        // player. Both reward lookups assume table entries exist for the victim's and this
        // player's unit ID and level.
        if (IsMine)
        {
            //加分系数
            int fractionRatio = Singleton<MixBaseManager>.Instance.GetAllItem()[0].RandomFraction;

            //玩家属性
            PlayerAttrib tempKillPlayerPlayerAttrib = Singleton<PlayerAttribManager>.Instance.GetItem(unitID, level);

            //我方属性
            PlayerAttrib tempSelfPlayerAttrib = Singleton<PlayerAttribManager>.Instance.GetItem(UnitID, Level);

            //增加分数
            AddFraction(Mathf.FloorToInt((tempKillPlayerPlayerAttrib.WasKillerExp + tempSelfPlayerAttrib.KillExp) * fractionRatio * 0.001f));
            //增加经验
            AddExp(tempKillPlayerPlayerAttrib.WasKillerExp + tempSelfPlayerAttrib.KillExp);
        }

        // The base class receives the victim's unit ID, level and name unchanged.
        base.AddKillerUnit(unitID, level, name);
    }

    public override void UpLevel()
    {
        // The base level-up runs before Level is raised and the attributes are rebuilt. The
        // rebuild can then trigger the level 10 skill grant or the level 20 loss.
        base.UpLevel();

        Level += 1;

        //更新角色属性
        UpdateAttributes();

        // AI players pick one of the first three candidates from GetRandomSkillBase.
        // Random.Range(0, 3) yields 0 to 2, so the candidate list must hold at least three
        // entries; a null pick grants nothing.
        if (AIEnable)
        {
            //AI随机升级技能
            SkillBase skillBase = MathUtility.GetRandomSkillBase(this)[Random.Range(0, 3)];
            if (skillBase != null)
            {
                AddSkillItem(skillBase.ID, true);
            }
        }
    }

    public override void OnGodEffect(int state)
    {
        // The base handler always runs, but without a GameLevel instance no invulnerability state
        // or timer is applied.
        base.OnGodEffect(state);

        if (GameLevel.Instance == null)
        {
            return;
        }

        // Any pending timer under this unit's id is killed first, so only the newest timer can end
        // invulnerability.
        DOTween.Kill(string.Format("{0}GodEffect", mTNObject.uid));

        switch (state)
        {
            case 1:
                {
                    //无敌状态
                    mActionStatus.IsGod = true;

                    //添加无敌特效
                    if (mGodEffect == null)
                    {
                        // The effect is spawned once per invulnerability; its despawn clears the
                        // field, so a later activation spawns it again.
                        mGodEffect = PoolPrefabHelper.SpawnPrefab("GodBuff", mTransform.position, mTransform.rotation, mTransform);
                    }

                    // Ending invulnerability clears the god flag and despawns the effect. AI
                    // players get 5 seconds and human players get 30.
                    if (AIEnable)
                    {
                        //5秒后取消无敌
                        DOVirtual.DelayedCall(5, () =>
                            {
                                mActionStatus.IsGod = false;
                                if (mGodEffect != null) { PoolPrefabHelper.DespawnPrefab(mGodEffect); mGodEffect = null; }
                            }).SetId(string.Format("{0}GodEffect", mTNObject.uid));
                    }
                    else
                    {
                        //30秒后取消无敌
                        DOVirtual.DelayedCall(30, () =>
                            {
                                mActionStatus.IsGod = false;
                                if (mGodEffect != null) { PoolPrefabHelper.DespawnPrefab(mGodEffect); mGodEffect = null; }
                            }).SetId(string.Format("{0}GodEffect", mTNObject.uid));
                    }
       
                }
                break;
            // State 2 does not set the god flag. It only reschedules the end to 5 seconds from
            // now, replacing any longer timer killed above.
            case 2:
                {
                    //5秒后取消无敌
                    DOVirtual.DelayedCall(5, () =>
                        {
                            mActionStatus.IsGod = false;
                            if (mGodEffect != null) { PoolPrefabHelper.DespawnPrefab(mGodEffect); mGodEffect = null; }
                        }).SetId(string.Format("{0}GodEffect", mTNObject.uid));
                }
                break;
        }
    }

    public override void OnDead()
    {
        // Death is handled once; later calls while dead do nothing.
        if (mDead)
        {
            return;
        }

        // Kills are credited here only in the offline level and only to a local attacker. The
        // victim's unit ID, level and name go to that attacker's AddKillerUnit.
        if (OfflineTurbulenceLevel.Instance != null)
        {
            //增加击杀者的击杀数量
            if (mAttackerUnit != null)
            {
                if (mAttackerUnit.IsMine)
                {
                    mAttackerUnit.AddKillerUnit(UnitID, Level, PlayerData.Name);
                }
              
            }
        }
       

        //执行基类死亡操作
        base.OnDead();
    }

    public override void OnRevive()
    {
        // Revive works only on a dead player.
        if (!mDead)
        {
            return;
        }

        // The base revive runs first, then repositioning, then a refill to full HP and buff 4000.
        base.OnRevive();

        //重生
        OnRespawn();
        //设置生命值
        AddHP(GetAttrib(EPA.HP_MAX));
        //添加重生Buff
        AddBuff(4000);

        //播放待机动画
        mAnimator.Play("Idle", 0, 0);
        // Idle restarts on animator layers 0 to 3 so no hit or death pose remains on any layer.
        mAnimator.Play("Idle", 1, 0);
        mAnimator.Play("Idle", 2, 0);
        mAnimator.Play("Idle", 3, 0);
    }

    public override void OnRespawn()
    {
        // Only the local player is moved; other copies go straight to the base respawn.
        if (IsMine)
        {
            if (OnlineTeamLevel.Instance != null)
            {
                // In the online team level, the team stored in the TNet player data picks the
                // spawn tag. Blue and Red use their own tags, and any other value uses the shared
                // Respawn tag.
                EChannelTeam tempTeam = (EChannelTeam)TNet.TNManager.GetPlayerData<int>("ChannelTeam");
                switch (tempTeam)
                {
                    case EChannelTeam.Blue:
                        //获取随机重生点
                        GameObject[] gosBlue = GameObject.FindGameObjectsWithTag("RespawnBlue");
                        // With no spawn objects for the tag, the method returns at once, so
                        // base.OnRespawn is not called either.
                        if (gosBlue.Length <= 0)
                            return;
                        GameObject goBlue = gosBlue[UnityEngine.Random.Range(0, gosBlue.Length)];
                        mTransform.SetPositionAndRotation(goBlue.transform.position, goBlue.transform.rotation);
                        break;
                    case EChannelTeam.Red:
                        //获取随机重生点
                        GameObject[] gosRed = GameObject.FindGameObjectsWithTag("RespawnRed");
                        if (gosRed.Length <= 0)
                            return;
                        GameObject goRed = gosRed[UnityEngine.Random.Range(0, gosRed.Length)];
                        mTransform.SetPositionAndRotation(goRed.transform.position, goRed.transform.rotation);
                        break;
                    default:
                        //获取随机重生点
                        GameObject[] gosDefault = GameObject.FindGameObjectsWithTag("Respawn");
                        if (gosDefault.Length <= 0)
                            return;
                        GameObject goDefault = gosDefault[UnityEngine.Random.Range(0, gosDefault.Length)];
                        mTransform.SetPositionAndRotation(goDefault.transform.position, goDefault.transform.rotation);
                        break;
                }
            }
            else
            {
                //获取随机重生点
                GameObject[] gos = GameObject.FindGameObjectsWithTag("Respawn");
                // Outside the team level, a random object tagged Respawn gives both position and
                // rotation.
                if (gos.Length <= 0)
                    return;
                GameObject go = gos[UnityEngine.Random.Range(0, gos.Length)];
                mTransform.SetPositionAndRotation(go.transform.position, go.transform.rotation);
            }
        }

        //执行基类重生操作
        base.OnRespawn();
    }

    /// <summary>
    /// 装备物品
    /// </summary>
    public override void Equip()
    {
        // A null replacement list equips only the weapon, the backpack items and the defaults.
        EquipWithReplace(null);

        base.Equip();
    }

    /// <summary>
    /// 替换装备物品
    /// </summary>
    private void EquipWithReplace(List<ItemBase> replaceItems)
    {
        //清除所有装备
        EquipInfo[] equipInfos = mGameObject.GetComponentsInChildren<EquipInfo>(true);
        // All EquipInfo components, inactive ones included, are destroyed before re-equipping.
        foreach(var tempEquipInfo in equipInfos)
        {
            UnityTools.Destroy(tempEquipInfo);
        }

        //已经装备的槽位
        List<int> equippedSlots = new List<int>();

        //装备槽
        EquipSlot[] equipSlots = mGameObject.GetComponentsInChildren<EquipSlot>(true);

        //优先装备所有武器, 武器不可替换
        if (mCurrentWeapon != null)
        {
            // The weapon is equipped first and its slot is not recorded in equippedSlots. A later
            // item with the same subtype replaces the weapon model in that slot.
            EquipSingle(mCurrentWeapon, equipSlots);
        }

        {
            //装备背包装备
            List<Item> items = mPlayerData.Packages.BackPack.FindEquipItems();
            // Backpack items are equipped in order and their subtypes recorded. An item is skipped
            // when the replacement list holds the same subtype, so the replacement takes that slot
            // instead.
            foreach (Item item in items)
            {
                var itemBase = item.ItemBase;   
                if (itemBase == null)
                {
                    continue;
                }

                //替换列表中包含，则不要重复装备背包装备
                if (replaceItems != null &&
                    replaceItems.Exists(x => {
                        return x.SubType == itemBase.SubType;
                    }))
                {
                    continue;
                }

                equippedSlots.Add(itemBase.SubType);

                EquipSingle(itemBase, equipSlots);
            }

            //装备替换装备, 替换装备优先级高于背包装备
            if (replaceItems != null)
            {
                // Replacement items must be of the equip main type and must target a subtype not
                // yet taken. Backpack items of the same subtype were already skipped, so a
                // replacement wins over them.
                foreach (var item in replaceItems)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    //非资源类物品（安装到自己模型里的那类）
                    if (item.MainType != (int)ItemMainType.IMT_Equip)
                    {
                        continue;
                    }

                    //防止同一部件重复装备
                    if(equippedSlots.Contains(item.SubType))
                    {
                        continue;
                    }

                    equippedSlots.Add(item.SubType);

                    EquipSingle(item, equipSlots);
                }
            }

            //装备默认装备
            Singleton<DefaultPlayerEquipManager>.Instance.ForEach(UnitID, (defaultEquip) =>
                {
                    // Defaults fill only subtypes still free after the backpack and replacement
                    // items. A default must resolve to an equip-type item with a model to be
                    // shown.
                    var itemBase = Singleton<ItemBaseManager>.Instance.GetItem(defaultEquip.Item);    
                    if (itemBase == null)
                    {
                        return true;
                    }

                    //非资源类物品（安装到自己模型里的那类）
                    if (itemBase.MainType != (int)ItemMainType.IMT_Equip)
                    {
                        return true;
                    }

                    //防止同一部件重复装备
                    if(equippedSlots.Contains(itemBase.SubType))
                    {
                        return true;
                    }

                    //不需要显示
                    if(string.IsNullOrEmpty(itemBase.Model))
                    {
                        return true;
                    }

                    EquipSingle(itemBase, equipSlots); 
                    return true;
                });
        }
    }

    /// <summary>
    /// 装备单个物品
    /// </summary>
    private bool EquipSingle(ItemBase itemBase, EquipSlot[] equipSlots)
    {
        //无需显示
        if (string.IsNullOrEmpty(itemBase.Model))
        {
            // Items without a model are never shown, and false is returned.
            return false;
        }

        //先向槽位添加
        bool ret = false;
        // Every slot with a matching subtype gets its own copy of the model, replacing any object
        // already held there.
        foreach (var equipSlot in equipSlots)
        {
            if (equipSlot.SubType != itemBase.SubType)
            {
                continue;
            }

            //删除之前装备
            if (equipSlot.EquipObject != null)
            {
                UnityTools.Destroy(equipSlot.EquipObject);
            }

            //向父节点添加
            var model = UnityTools.AddChild(itemBase.Model, equipSlot);
            // If the model cannot be created under this slot, the next matching slot is tried.
            if (model == null)
            {
                continue;
            }

            // The model takes its parent slot's layer so that it renders with the character.
            NGUITools.SetLayer(model.gameObject, model.parent.gameObject.layer);

            equipSlot.EquipObject = model;
            ret = true;
        }

        // A success in any matching slot ends the method.
        if (ret)
        {
            return true;
        }

        //再向根节点添加
        var rootTrans = UnityTools.AddChild(itemBase.Model, mGameObject);
        NGUITools.SetLayer(rootTrans.gameObject, rootTrans.parent.gameObject.layer);          

        return true;
    }
}
