using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本机玩家: the hero this client controls. It moves and attacks from InputHelper, takes its data
/// from PlayerDataManager, keeps the match statistics the result windows send, feeds the fight
/// windows and, online, tells the other clients what changed through UnitInfo's RFCs.
/// </summary>
public class LocalPlayer : Player
{
    /// <summary>
    /// 跳跃重力 (单位/秒²)
    /// </summary>
    private const float Gravity = -9.81f;

    /// <summary>
    /// 造成的伤害
    /// </summary>
    private int mDamageStatistics;
    /// <summary>
    /// 拾取物: ERandomItemType -> 次数
    /// </summary>
    private Dictionary<int, int> mDrops = new Dictionary<int, int>();
    /// <summary>
    /// 选择的技能: 技能ID -> 次数
    /// </summary>
    private Dictionary<int, int> mUpSkillCount = new Dictionary<int, int>();
    /// <summary>
    /// 皮肤技能: 主动技能ID -> 次数
    /// </summary>
    private Dictionary<int, int> mUseSkinSkillCount = new Dictionary<int, int>();
    /// <summary>
    /// 击杀英雄: 英雄ID -> 次数
    /// </summary>
    private Dictionary<int, int> mKillerHeroCount = new Dictionary<int, int>();
    /// <summary>
    /// 每次击杀的对方等级
    /// </summary>
    private List<int> mKilledHeroLevels = new List<int>();
    /// <summary>
    /// 有主动技能的装备 (皮肤)
    /// </summary>
    private ItemBase mSkinItemBase;
    /// <summary>
    /// 距离下次攻击 (秒)
    /// </summary>
    private float mAttackTime;
    /// <summary>
    /// 起跳高度
    /// </summary>
    private float mGroundY;

    public LocalPlayer(UnitInfo unitInfo)
        : base(unitInfo)
    {

    }

    /// <summary>
    /// 最后的攻击者 (Player.OnDead credits the kill to it)
    /// </summary>
    public Unit AttackerUnit
    {
        get { return mAttackerUnit; }
        set { mAttackerUnit = value; }
    }

    public int DamageStatistics
    {
        get { return mDamageStatistics; }
    }

    public Dictionary<int, int> Drops
    {
        get { return mDrops; }
    }

    public Dictionary<int, int> UpSkillCount
    {
        get { return mUpSkillCount; }
    }

    public Dictionary<int, int> UseSkinSkillCount
    {
        get { return mUseSkinSkillCount; }
    }

    public Dictionary<int, int> KillerHeroCount
    {
        get { return mKillerHeroCount; }
    }

    public List<int> KilledHeroLevels
    {
        get { return mKilledHeroLevels; }
    }

    /// <summary>
    /// In a channel: the RFCs go to the other clients.
    /// </summary>
    private bool Online
    {
        get { return TNet.TNManager.isInChannel && mTNObject != null; }
    }

    public override void Init()
    {
        // The hero's name and equipment are the logged-in player's.
        mPlayerData = Singleton<PlayerDataManager>.Instance.Data;

        base.Init();

        mIsGrounded = true;
    }

    public override void Start()
    {
        base.Start();

        if (Online)
        {
            mTNObject.Send("RPCPlayerData", TNet.Target.OthersSaved, GlobalScript.ToHexString(GlobalScript.Serialize<PlayerData>(mPlayerData)));
        }

        foreach (Item item in mPlayerData.Packages.BackPack.FindEquipItems())
        {
            if (item.ItemBase != null && item.ItemBase.ActiveSkill > 0)
            {
                mSkinItemBase = item.ItemBase;
                break;
            }
        }

        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Instance.SetSkillItemBase(mSkinItemBase);

            // 进场无敌, 然后第一次选择技能; 离线练习先打开新手引导, 引导结束时再选
            OnGodEffect(1);
            if (OfflineTurbulenceLevel.Instance != null)
            {
                Window<NewGuidWnd>.Open();
            }
            else
            {
                Window<FightRandomSkillWnd>.Open().AddSkillPoint(true);
            }
        }
        UpdatePlayerExp();
    }

    public override void FixedUpdate(float deltaTime)
    {
        base.FixedUpdate(deltaTime);

        if (mDead)
        {
            return;
        }

        UpdateJump(deltaTime);
        UpdateMove(deltaTime);
        UpdateAttack(deltaTime);
    }

    /// <summary>
    /// Runs in the stick's direction, turned by the camera's yaw, at MOVE_SPEED thousandths of a
    /// unit per second (full deflection); turns at ROTATION_SPEED thousandths of a degree per second
    /// while not attacking.
    /// </summary>
    private void UpdateMove(float deltaTime)
    {
        Vector2 stick = InputHelper.DeltaMove;
        bool move = stick != Vector2.zero && mActionStatus.CanMove;
        Vector3 velocity = Vector3.zero;
        Vector3 localVelocity = Vector3.zero;

        if (move)
        {
            float deflection = Mathf.Min(stick.magnitude, 1f);
            Vector3 direction = StickDirection(stick);
            velocity = direction * (GetAttrib(EPA.MOVE_SPEED) * 0.001f * deflection);

            if (!InputHelper.Attack && mActionStatus.CanRotate)
            {
                float yaw = mTransform.eulerAngles.y;
                float delta = ((Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg - yaw) % 360f + 540f) % 360f - 180f;
                float step = GetAttrib(EPA.ROTATION_SPEED) * 0.001f * deltaTime;
                mTransform.rotation = Quaternion.Euler(0f, yaw + Mathf.Clamp(delta, -step, step), 0f);
            }
            localVelocity = mTransform.InverseTransformDirection(direction) * deflection;
        }

        // A jump keeps its own velocity until it lands.
        if (!mIsJumping)
        {
            mRigidbody.velocity = new Vector3(velocity.x, 0f, velocity.z);
        }

        mAnimator.SetBool("Move", move);
        mAnimator.SetFloat("VelocityX", localVelocity.x);
        mAnimator.SetFloat("VelocityZ", localVelocity.z);
    }

    /// <summary>
    /// While the attack stick is held the hero faces it and plays "Attack" on the attack layer once
    /// every FIRE_RATE ms; while moving that interval is divided by ATTACK_SPEED per mille. The
    /// action data of the "Attack" state then fires the hits.
    /// </summary>
    private void UpdateAttack(float deltaTime)
    {
        mAttackTime -= deltaTime;

        if (!InputHelper.Attack || !mActionStatus.CanAttack)
        {
            return;
        }

        if (InputHelper.DeltaAttack != Vector2.zero && mActionStatus.CanRotate)
        {
            mTransform.rotation = Quaternion.LookRotation(StickDirection(InputHelper.DeltaAttack));
        }

        if (mAttackTime > 0f)
        {
            return;
        }

        mAttackTime = GetAttrib(EPA.FIRE_RATE) * 0.001f;
        int attackSpeed = GetAttrib(EPA.ATTACK_SPEED);
        if (InputHelper.DeltaMove != Vector2.zero && attackSpeed > 0)
        {
            mAttackTime = mAttackTime * 1000f / attackSpeed;
        }

        mAnimator.Play("Attack", (int)EActionLayer.Attack, 0f);
    }

    /// <summary>
    /// Falls back to the take-off height, then stands on the ground again.
    /// </summary>
    private void UpdateJump(float deltaTime)
    {
        if (!mIsJumping)
        {
            return;
        }

        Vector3 velocity = mRigidbody.velocity;
        velocity.y += Gravity * deltaTime;
        if (velocity.y <= 0f && mTransform.position.y <= mGroundY)
        {
            mTransform.position = new Vector3(mTransform.position.x, mGroundY, mTransform.position.z);
            velocity = Vector3.zero;
            mIsJumping = false;
            mIsGrounded = true;
        }
        mRigidbody.velocity = velocity;
    }

    /// <summary>
    /// The world direction of a stick, turned by the camera's yaw (as Unit.AddSkillItem does).
    /// </summary>
    private Vector3 StickDirection(Vector2 stick)
    {
        float rad = Mathf.Atan2(stick.x, stick.y);
        if (mController != null && mController.Camera != null)
        {
            rad += mController.Camera.eulerAngles.y * Mathf.Deg2Rad;
        }
        return Quaternion.Euler(0f, rad * Mathf.Rad2Deg, 0f) * Vector3.forward;
    }

    /// <summary>
    /// 跳板: force is in hundredths of a unit per second.
    /// </summary>
    public override void SpringBoard(Vector3 force)
    {
        base.SpringBoard(force);

        if (!mIsJumping)
        {
            mGroundY = mTransform.position.y;
        }
        mIsJumping = true;
        mIsGrounded = false;
        mRigidbody.velocity = force * 0.01f;
    }

    /// <summary>
    /// 选择技能 (FightRandomSkillWnd): counted as a pick. Skills added through Unit (passive skills,
    /// SKILL buffs) are not picks.
    /// </summary>
    public new void AddSkillItem(int id, bool sync = true)
    {
        base.AddSkillItem(id, sync);

        Count(mUpSkillCount, id);
    }

    public override void AddDamageStatistics(int value)
    {
        mDamageStatistics += value;

        base.AddDamageStatistics(value);
    }

    public override void AddItem(ERandomItemType type)
    {
        Count(mDrops, (int)type);

        base.AddItem(type);
    }

    public override void UseSkinSkill()
    {
        if (mSkinItemBase != null)
        {
            Count(mUseSkinSkillCount, mSkinItemBase.ActiveSkill);
        }

        base.UseSkinSkill();
    }

    public override void AddExp(int value)
    {
        base.AddExp(value);

        UpdatePlayerExp();
    }

    public override void AddFraction(int value)
    {
        base.AddFraction(value);

        if (Online)
        {
            mTNObject.Send("RPCAddFraction", TNet.Target.OthersSaved, Fraction);
        }
    }

    /// <summary>
    /// Counts the kill and shows it in the kill feed (on every client when online).
    /// </summary>
    public override void AddKillerUnit(int unitID, int level, string name)
    {
        base.AddKillerUnit(unitID, level, name);

        Count(mKillerHeroCount, unitID);
        mKilledHeroLevels.Add(level);

        byte[] killerTip = GlobalScript.Serialize<KillerData>(new KillerData(mPlayerData.Name, name));
        mUnitInfo.RPCKillerTip(killerTip);
        if (Online)
        {
            mTNObject.Send("RPCAddKillerUnit", TNet.Target.OthersSaved, KillerCount);
            mTNObject.Send("RPCKillerTip", TNet.Target.Others, killerTip);
        }
    }

    /// <summary>
    /// Each level while the fight HUD is up (every level closes it when the match ends) gives one
    /// random skill pick.
    /// </summary>
    public override void UpLevel()
    {
        base.UpLevel();

        if (Online)
        {
            mTNObject.Send("RPCUpLevel", TNet.Target.OthersSaved, Level);
        }
        UpdatePlayerExp();

        if (Window<FightMainWnd>.Exist)
        {
            FightRandomSkillWnd randomSkillWnd = Window<FightRandomSkillWnd>.Exist ? Window<FightRandomSkillWnd>.Instance : Window<FightRandomSkillWnd>.Open();
            if (randomSkillWnd != null)
            {
                randomSkillWnd.AddSkillPoint(false);
            }
        }
    }

    public override void AddBuff(int id)
    {
        base.AddBuff(id);

        if (Online)
        {
            mTNObject.Send("RPCAddBuff", TNet.Target.Others, id);
        }
    }

    public override void OnGodEffect(int state)
    {
        base.OnGodEffect(state);

        if (Online)
        {
            mTNObject.Send("RPCGodBuff", TNet.Target.Others, state);
        }
    }

    /// <summary>
    /// Online the kill is credited by the attacker's owner, another client (RPCKiller checks IsMine).
    /// </summary>
    public override void OnDead()
    {
        if (mDead)
        {
            return;
        }

        if (Online && mAttackerUnit != null && mAttackerUnit.TNObject != null)
        {
            mAttackerUnit.TNObject.Send("RPCKiller", TNet.Target.Others, UnitID, Level, mPlayerData.Name);
        }

        base.OnDead();
    }

    private void UpdatePlayerExp()
    {
        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Instance.SetPlayerExp(Level, mCurExp, mMainAttrib.NextExp);
        }
    }

    private static void Count(Dictionary<int, int> counts, int key)
    {
        int count;
        counts.TryGetValue(key, out count);
        counts[key] = count + 1;
    }
}
