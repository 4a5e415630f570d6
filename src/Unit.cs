/*
 * Holds the runtime state of a game unit wrapped around a UnitInfo component: Init caches that
 * object's components and creates the action and buff helpers, and UnitInfo's Unity callbacks
 * drive Start, Update, spawn and despawn. Skills live in a SkillPackage of id-to-level items.
 * AddSkillItem and RemoveSkillItem change one level at a time through ApplySkillItem and
 * ApplyRemoveSkillItem, then send the whole package to other clients, where UpdateSkillPackage
 * replays the level difference. Each skill change applies side effects such as camera height,
 * blades, materials and pets, then recomputes attributes through overridable hooks.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TNet;
using UnityEngine;

public abstract class Unit
{
    /// <summary>
    /// Weapon set by a skill whose SkillBase names an ItemID; its IncompatibleSkill list hides
    /// skills from ContainsSkill.
    /// </summary>
    protected ItemBase mCurrentWeapon;
    public int HitDefinitionCount;
    /// <summary>
    /// Blades object spawned for the Poison skill; it is destroyed whenever Poison is lowered or
    /// removed.
    /// </summary>
    private Transform mRenZheBiao;
    protected UnitInfo mUnitInfo;
    protected UnitBase mUnitBase;
    protected GameObject mGameObject;
    protected Transform mTransform;
    protected TNObject mTNObject;
    protected Animator mAnimator;
    protected CapsuleCollider mCollider;
    protected Rigidbody mRigidbody;
    protected AudioSource mAudioSource;
    protected CameraControl mController;
    protected ActionStatus mActionStatus;
    protected BuffManager mBuffManager;
    protected Unit mAttackerUnit;
    protected Unit mParentUnit;
    protected bool mIsGrounded;
    protected bool mIsJumping;
    protected bool mDead;
    protected bool mInitialized;
    protected SkillPackage mSkillPackage = new SkillPackage();
    /// <summary>
    /// Pets spawned by pet skills, in the order of the "Pet" child slots they were bound to; its
    /// count selects the next free slot.
    /// </summary>
    private System.Collections.Generic.List<Unit> mPetList = new System.Collections.Generic.List<Unit>();

    public Unit(UnitInfo unitInfo)
    {
        mUnitInfo = unitInfo;
    }

    public SkillPackage SkillPackage
    {
        get { return mSkillPackage; }
    }

    public bool ContainsSkill(ESkillType type)
    {
        return ContainsSkill((int)type);
    }

    /// <summary>
    /// A skill counts as owned only if it is in the package and the current weapon's
    /// IncompatibleSkill array does not list it; a null weapon or a null array blocks nothing.
    /// </summary>
    public bool ContainsSkill(int id)
    {
        if (mCurrentWeapon != null && mCurrentWeapon.IncompatibleSkill != null && Array.Exists<int>(mCurrentWeapon.IncompatibleSkill, delegate(int x) { return x == id; }))
            return false;

        return mSkillPackage.Items.ContainsKey(id);
    }

    /// <summary>
    /// SpringBoard is never stored as a skill: on the owning client it plays an effect and launches
    /// the unit at once. Any other id gains one level; on success the package is sent to other
    /// clients and HP keeps its percentage across the new maximum.
    /// </summary>
    public void AddSkillItem(int id, bool sync = true)
    {
        if (id == (int)ESkillType.SpringBoard)
        {
            if (IsMine)
            {
                PoolPrefabHelper.DespawnPrefab(PoolPrefabHelper.SpawnPrefab("Fx_GangTieXia", mTransform.position, mTransform.rotation, mTransform), 1.0f);
                // ThroughWall from the first mix entry is the launch vector, read as x, y, z.
                int[] throughWall = Singleton<MixBaseManager>.Instance.GetAllItem()[0].ThroughWall;
                if (throughWall != null)
                {
                    if (InputHelper.DeltaMove != Vector2.zero)
                    {
                        // Atan2(x, y) gives the stick's yaw measured clockwise from forward: input
                        // (1, 0) gives 90°, and with a camera yaw of 30° the launch points at
                        // 120°, to the camera's right.
                        float rad = Mathf.Atan2(InputHelper.DeltaMove.x, InputHelper.DeltaMove.y);
                        if (mController.Camera != null)
                            rad += mController.Camera.eulerAngles.y * Mathf.Deg2Rad;
                        SpringBoard(Quaternion.Euler(new Vector3(0f, rad * Mathf.Rad2Deg, 0f)) * new Vector3(throughWall[0], throughWall[1], throughWall[2]));
                    }
                    else
                        SpringBoard(mTransform.rotation * new Vector3(throughWall[0], throughWall[1], throughWall[2]));
                }
            }
            return;
        }
        if (ApplySkillItem(id))
        {
            // Sync happens only while the level clock runs, in a channel, on the owning client;
            // OthersSaved also stores the call on the server for clients that join later, and
            // UnitInfo.RPCSkillPackage hands it to UpdateSkillPackage.
            if (sync && GameLevel.Instance != null && GameLevel.Instance.UpdateLevelTime && TNManager.isInChannel && IsMine)
                mTNObject.Send("RPCSkillPackage", Target.OthersSaved, GlobalScript.ToHexString(GlobalScript.Serialize<SkillPackage>(mSkillPackage)));

            // The percentage is taken before attributes change, in integer steps: HP 50 of 200
            // gives 25, and if the new maximum is 240 then hp is 60 and AddHP(10) tops the unit
            // up. A result of 0 skips the change.
            int percent = (GetAttrib(EPA.HP_CURRENT) * 100) / GetAttrib(EPA.HP_MAX);
            UpdateSkillAttributes();
            if (IsMine)
            {
                int hp = (GetAttrib(EPA.HP_MAX) * percent) / 100;
                if (hp > 0)
                    AddHP(hp - GetAttrib(EPA.HP_CURRENT));
            }
        }
    }

    /// <summary>
    /// SpringBoard never enters the package, so there is nothing to remove. Any other id drops one
    /// level, is synced under the same conditions as in AddSkillItem, and recomputes attributes
    /// without the HP rescale.
    /// </summary>
    public void RemoveSkillItem(int id, bool sync = true)
    {
        if (id == (int)ESkillType.SpringBoard)
            return;

        if (ApplyRemoveSkillItem(id))
        {
            if (sync && GameLevel.Instance != null && GameLevel.Instance.UpdateLevelTime && TNManager.isInChannel && IsMine)
                mTNObject.Send("RPCSkillPackage", Target.OthersSaved, GlobalScript.ToHexString(GlobalScript.Serialize<SkillPackage>(mSkillPackage)));

            UpdateSkillAttributes();
        }
    }

    /// <summary>
    /// Brings the local package in line with a received one: keys missing from the received package
    /// are lowered once each, then each received key is stepped by its level difference. A local
    /// level 3 against a received level 1 gives -2, so two removals run; a stepping loop stops
    /// early when an apply or remove returns false.
    /// </summary>
    public void UpdateSkillPackage(SkillPackage skillPackage)
    {
        if (skillPackage == null || skillPackage.Items == null)
            return;

        // Keys are gathered first because ApplyRemoveSkillItem changes the dictionary, which would
        // break enumeration of its Keys.
        System.Collections.Generic.List<int> removeKeys = new System.Collections.Generic.List<int>();
        foreach (int key in mSkillPackage.Items.Keys)
        {
            if (!skillPackage.Items.ContainsKey(key))
                removeKeys.Add(key);
        }
        foreach (int key in removeKeys)
        {
            ApplyRemoveSkillItem(key);
        }

        foreach (int key in skillPackage.Items.Keys)
        {
            int level;
            if (mSkillPackage.Items.ContainsKey(key))
                level = skillPackage.Items[key].Level - mSkillPackage.Items[key].Level;
            else
                level = skillPackage.Items[key].Level;

            if (level > 0)
            {
                while (level > 0 && ApplySkillItem(key))
                {
                    level--;
                }
            }
            else
            {
                while (level < 0 && ApplyRemoveSkillItem(key))
                {
                    level++;
                }
            }
        }
        // Attributes are recomputed once at the end rather than after every step.
        UpdateSkillAttributes();
    }

    /// <summary>
    /// Raises skill id by one level, or adds it at level 1, only if SkillBaseManager has an entry
    /// for that level; false means that level is not defined and nothing changed.
    /// </summary>
    public bool ApplySkillItem(int id)
    {
        if (mSkillPackage.Items.ContainsKey(id))
        {
            SkillBase skillBase = Singleton<SkillBaseManager>.Instance.GetItem(id, mSkillPackage.Items[id].Level + 1);
            if (skillBase == null)
                return false;

            mSkillPackage.Items[id] = new SkillItem(id, mSkillPackage.Items[id].Level + 1);
        }
        else
        {
            if (Singleton<SkillBaseManager>.Instance.GetItem(id, 1) == null)
                return false;

            mSkillPackage.Items[id] = new SkillItem(id, 1);
        }

        // A skill that carries an item makes that item the current weapon, for Player units only,
        // and refreshes their attributes before equipping it.
        if (mSkillPackage.Items[id].SkillBase.ItemID > 0)
        {
            Player player = this as Player;
            if (player != null)
            {
                mCurrentWeapon = Singleton<ItemBaseManager>.Instance.GetItem(mSkillPackage.Items[id].SkillBase.ItemID);
                player.UpdateAttributes();
                player.Equip();
            }
        }

        // Camera height scales with level: level 2 with EagleEye 50 lifts the camera by 2 × 50 ×
        // 0.01 = 1.
        if (id == (int)ESkillType.GenericEagle)
        {
            if (IsMine && !AIEnable && !Window<FightHawkeye>.Exist)
                Window<FightHawkeye>.Open();
            if (mController != null)
                mController.ApplyCameraPositionY(mSkillPackage.Items[id].Level * Singleton<MixBaseManager>.Instance.GetAllItem()[0].EagleEye * 0.01f);
        }
        else if (id == (int)ESkillType.Poison)
        {
            // A new level replaces the blades of the level before.
            if (mRenZheBiao != null)
                UnityTools.Destroy(mRenZheBiao);
            mRenZheBiao = UnityTools.AddChild(mSkillPackage.Items[id].SkillBase.Prefab);
            if (mRenZheBiao != null)
            {
                // The shuriken component, when the prefab has one, is bound to this unit as its
                // owner.
                ShurikenComponent shuriken = mRenZheBiao.GetComponent<ShurikenComponent>();
                if (shuriken != null)
                    shuriken.Bind(this);
            }
        }
        else if (id == (int)ESkillType.FastMove)
        {
            // FastMove sets both material slots of the first skinned mesh to the after-image
            // material; ApplyRemoveSkillItem puts YiRenMaterial back once the skill is gone.
            SkinnedMeshRenderer skinnedMesh = mTransform.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMesh != null)
                skinnedMesh.materials = new Material[2] {
                                    AfterImageEffectsManager.Instance.AfterMaterial, AfterImageEffectsManager.Instance.AfterMaterial };
        }

        // Each successful apply of a pet skill spawns one pet while the "Pet" child has free
        // slots; the new pet binds to child index mPetList.Count, so the third pet takes index 2.
        if (mSkillPackage.Items[id].SkillBase.ID == (int)EUnitGUID.PetChicken || mSkillPackage.Items[id].SkillBase.ID == (int)EUnitGUID.PetPig
            || mSkillPackage.Items[id].SkillBase.ID == (int)EUnitGUID.PetDog || mSkillPackage.Items[id].SkillBase.ID == (int)EUnitGUID.PetSheep)
        {
            Transform pet = mTransform.Find("Pet");
            if (pet != null && mPetList.Count < pet.childCount)
            {
                UnitInfo unitInfo = UnityTools.AddChild(mSkillPackage.Items[id].SkillBase.Prefab).GetComponent<UnitInfo>();
                Pet petUnit = unitInfo.Unit as Pet;
                petUnit.Bind(this, pet.GetChild(mPetList.Count));
                mPetList.Add(petUnit);
            }
        }

        Debug.LogWarningFormat("添加技能 Name: {0} Level: {1}", mSkillPackage.Items[id].SkillBase.Name, mSkillPackage.Items[id].Level);
        return true;
    }

    /// <summary>
    /// Lowers skill id by one level, deleting the entry at level 1; it returns false only when the
    /// skill is not owned. The branches below undo effects depending on whether a level remains.
    /// </summary>
    public bool ApplyRemoveSkillItem(int id)
    {
        if (!mSkillPackage.Items.ContainsKey(id))
            return false;

        if (mSkillPackage.Items[id].Level == 1)
            mSkillPackage.Items.Remove(id);
        else
            mSkillPackage.Items[id] = new SkillItem(id, mSkillPackage.Items[id].Level - 1);

        if (mSkillPackage.Items.ContainsKey(id))
        {
            // With a level left, the camera offset is recomputed for the lower level.
            if (id == (int)ESkillType.GenericEagle)
            {
                if (IsMine && !AIEnable && !Window<FightHawkeye>.Exist)
                    Window<FightHawkeye>.Open();
                if (mController != null)
                    mController.ApplyCameraPositionY(mSkillPackage.Items[id].Level * Singleton<MixBaseManager>.Instance.GetAllItem()[0].EagleEye * 0.01f);
            }
            else if (id == (int)ESkillType.Poison)
            {
                // Blades are removed on any lowering; only ApplySkillItem spawns them.
                if (mRenZheBiao != null)
                    UnityTools.Destroy(mRenZheBiao);
            }
        }
        else
        {
            if (id == (int)ESkillType.GenericEagle)
            {
                // At zero levels the eagle window closes and the camera returns to offset 0.
                if (IsMine && !AIEnable)
                    Window<FightHawkeye>.Close();
                if (mController != null)
                    mController.ApplyCameraPositionY(0f);
            }
            else if (id == (int)ESkillType.Poison)
            {
                if (mRenZheBiao != null)
                    UnityTools.Destroy(mRenZheBiao);
            }
            else if (id == (int)EUnitGUID.PetChicken || id == (int)EUnitGUID.PetPig
                || id == (int)EUnitGUID.PetDog || id == (int)EUnitGUID.PetSheep)
            {
                // The pet is found by matching its UnitID to the skill id, hidden at once and
                // destroyed 5 seconds later; the true argument makes that delay ignore
                // Time.timeScale.
                SkillBase skillBase = Singleton<SkillBaseManager>.Instance.GetItem(id, 1);
                if (skillBase != null)
                {
                    Unit pet = mPetList.Find(delegate(Unit x) { return x.UnitID == id; });
                    if (pet != null)
                    {
                        mPetList.Remove(pet);
                        UnityTools.SetActive(pet.GameObject, false);
                        DOVirtual.DelayedCall(5f, delegate() { pet.OnDestroy(); }, true);
                    }
                }
            }
        }

        // Restores YiRenMaterial to both slots once FastMove is fully removed.
        if (id == (int)ESkillType.FastMove && !mSkillPackage.Items.ContainsKey(id))
        {
            SkinnedMeshRenderer skinnedMesh = mTransform.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMesh != null)
                skinnedMesh.materials = new Material[2] {
                                    AfterImageEffectsManager.Instance.YiRenMaterial, AfterImageEffectsManager.Instance.YiRenMaterial};
        }

        if (mSkillPackage.Items.ContainsKey(id))
            Debug.LogWarningFormat("降低技能等级 Name: {0} Level: {1}", mSkillPackage.Items[id].SkillBase.Name, mSkillPackage.Items[id].Level);
        else
            Debug.LogWarningFormat("删除技能 Name: {0}", Singleton<SkillBaseManager>.Instance.GetItem(id, 1).Name);
        return true;
    }

    public UnitInfo UnitInfo
    {
        get
        {
            return mUnitInfo;
        }
    }

    public UnitBase UnitBase
    {
        get { return mUnitBase; }
    }

    public GameObject GameObject
    {
        get { return mGameObject; }
    }

    public Transform Transform
    {
        get { return mTransform; }
    }

    public TNObject TNObject
    {
        get { return mTNObject; }
    }

    public Animator Animator
    {
        get { return mAnimator; }
    }

    public CapsuleCollider Collider
    {
        get { return mCollider; }
    }

    public Rigidbody Rigidbody
    {
        get { return mRigidbody; }
    }

    public AudioSource AudioSource
    {
        get { return mAudioSource; }
    }

    public CameraControl Controller
    {
        get { return mController; }
    }

    public ActionStatus ActionStatus
    {
        get { return mActionStatus; }
    }

    public BuffManager BuffManager
    {
        get { return mBuffManager; }
    }

    /// <summary>
    /// Creates the name box on first use through UnitInfo.UpdateUnitName; it stays null when
    /// AddUnitNameBox is false or no WindowRoot exists.
    /// </summary>
    public UnitNameBox UnitNameBox
    {
        get
        {
            if (UnitInfo.UnitNameBox == null)
                mUnitInfo.UpdateUnitName();
            return UnitInfo.UnitNameBox;
        }
    }

    public Unit ParentOwner
    {
        get
        {
            return mParentUnit;
        }
        set
        {
            mParentUnit = value;
        }
    }

    public int UnitID
    {
        get { return mUnitInfo.UnitID; }
    }

    public int Level
    {
        get { return mUnitInfo.Level; }
        set { mUnitInfo.Level = value; }
    }

    public int ActionID
    {
        get { return mUnitInfo.ActionID; }
    }

    public int ActionGroup
    {
        get { return mUnitInfo.ActionGroup; }
    }

    public EUnitCamp UnitCamp
    {
        get { return mUnitInfo.UnitCamp; }
    }

    public EUnitType UnitType
    {
        get { return mUnitInfo.UnitType; }
    }

    public bool AddUnitManager
    {
        get { return mUnitInfo.AddUnitManager; }
    }

    public bool AddUnitNameBox
    {
        get { return mUnitInfo.AddUnitNameBox; }
    }

    public bool AIEnable
    {
        get { return mUnitInfo.AIEnable; }
    }

    public bool Dead
    {
        get { return mDead; }
    }

    public bool IsMine
    {
        // A unit is owned here when it has no TNObject, when an OfflineTurbulenceLevel is running,
        // or when TNet marks the object as ours; the checks short-circuit in that order, so a null
        // mTNObject is never dereferenced.
        get { return mTNObject == null || OfflineTurbulenceLevel.Instance != null || mTNObject.isMine; }
    }

    public bool IsGrounded
    {
        get { return mIsGrounded; }
    }

    public bool IsJumping
    {
        get { return mIsJumping; }
    }

    /// <summary>
    /// Runs once, guarded by mInitialized; UnitInfo.Awake calls it right after construction, so all
    /// cached components come from that GameObject or its children.
    /// </summary>
    public virtual void Init()
    {
        if (mInitialized)
            return;

        mUnitBase = Singleton<UnitBaseManager>.Instance.GetItem(UnitID);
        mGameObject = mUnitInfo.gameObject;
        mTransform = mUnitInfo.transform;
        mTNObject = mGameObject.GetComponent<TNet.TNObject>();
        mAnimator = mTransform.GetComponentInChildren<Animator>();
        mCollider = mGameObject.GetComponent<CapsuleCollider>();
        mRigidbody = mGameObject.GetComponent<Rigidbody>();
        mAudioSource = mGameObject.GetComponent<AudioSource>();
        mController = mGameObject.GetComponent<CameraControl>();

        mActionStatus = new ActionStatus(this);
        mBuffManager = new BuffManager(this);

        mInitialized = true;
    }

    /// <summary>
    /// Called from UnitInfo.OnEnable: registers with UnitManager and with the current level, then
    /// runs the OnRespawn hook.
    /// </summary>
    public virtual void OnSpawned()
    {
        if (AddUnitManager)
            Singleton<UnitManager>.Instance.Add(this);
        if (BaseLevel.Instance != null)
            BaseLevel.Instance.AddPlayer(this);

        OnRespawn();
    }

    public virtual void OnDespawned()
    {
        if (AddUnitManager)
            Singleton<UnitManager>.Instance.Remove(this);
    }

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate(float deltaTime)
    {
    }

    /// <summary>
    /// Ticks the action status and then the buffs each frame, using the delta passed in by
    /// UnitInfo.Update.
    /// </summary>
    public virtual void Update(float deltaTime)
    {
        if (mActionStatus != null)
            mActionStatus.Update(deltaTime);
        if (mBuffManager != null)
            mBuffManager.Update(deltaTime);
    }

    public virtual void OnDestroy()
    {
        TNet.UnityTools.DestroySelf(mGameObject);
    }

    public virtual void UpdateAttributes()
    {
        UpdateScale();
    }

    public virtual void UpdateSkillAttributes()
    {
        UpdateScale();
    }

    /// <summary>
    /// Base units have no attributes; subclasses supply values such as HP and SCALE, and
    /// UpdateScale reads SCALE and MAGNET_SCALE as thousandths.
    /// </summary>
    public virtual int GetAttrib(EPA idx)
    {
        return 0;
    }

    public virtual void Hurt(Unit attacker, int damage, ECombatResult result)
    {
        mAttackerUnit = attacker;
    }

    public virtual void AddHP(int value) { }

    public virtual void AddExp(int value) { }

    public virtual void AddFraction(int value) { }

    public virtual void AddKillerUnit(int unitID, int level, string name) { }

    public virtual void AddDamageStatistics(int value) { }

    public virtual void AddItem(ERandomItemType type) { }

    public virtual void UseSkinSkill() { }

    public virtual void UpLevel() { }

    public virtual void OnGodEffect(int state) { }

    /// <summary>
    /// Runs once per death because of mDead: it stops all motion, plays the Dead state on its
    /// animator layer from the start, clears buffs, hides the name box and reports the death to the
    /// level.
    /// </summary>
    public virtual void OnDead()
    {
        if (mDead)
            return;

        mDead = true;
        mRigidbody.velocity = Vector3.zero;
        mRigidbody.angularVelocity = Vector3.zero;
        mAnimator.Play("Dead", (int)EActionLayer.Dead, 0f);

        if (mBuffManager != null)
            mBuffManager.OnDestroy();

        if (UnitNameBox != null)
            UnitNameBox.SetActive(false);

        if (BaseLevel.Instance != null)
            BaseLevel.Instance.OnDead(this);
    }

    /// <summary>
    /// Only clears the dead flag and shows the name box again; motion, animation and buffs are left
    /// to overrides.
    /// </summary>
    public virtual void OnRevive()
    {
        if (!mDead)
            return;

        mDead = false;
        if (UnitNameBox != null)
            UnitNameBox.SetActive(true);
    }

    public virtual void OnRespawn()
    {

    }

    public virtual void Equip()
    {

    }

    public virtual void AddBuff(int id)
    {
        if (mBuffManager != null)
            mBuffManager.AddBuff(id);
    }

    public virtual void SpringBoard(Vector3 force)
    {
        PlayAudio("SpringBoard");
    }

    /// <summary>
    /// Re-adding to UnitManager moves the unit between the friend and enemy lists; the new camp is
    /// then passed on to every pet.
    /// </summary>
    public void SetCamp(EUnitCamp type)
    {
        if (UnitCamp == type)
            return;

        mUnitInfo.UnitCamp = type;
        if (AddUnitManager)
            Singleton<UnitManager>.Instance.Add(this);

        if (UnitNameBox != null)
            UnitNameBox.SetUnitCamp(type);

        foreach (Unit pet in mPetList)
        {
            pet.SetCamp(type);
        }
    }

    /// <summary>
    /// Loads the clip from Resources by name on every call and replaces whatever clip the source
    /// held before.
    /// </summary>
    public void PlayAudio(string clipName)
    {
        if (mAudioSource == null)
        {
            Debug.LogErrorFormat("Unit: 单位[{0}]找不到<AudioSource>", UnitID);
            return;
        }

        AudioClip clip = Resources.Load<AudioClip>(clipName);
        if (clip == null)
        {
            Debug.LogErrorFormat("Unit: 找不到音效[{0}]", clipName);
            return;
        }

        mAudioSource.clip = clip;
        mAudioSource.Play();
    }

    /// <summary>
    /// Attributes are thousandths: SCALE 1500 gives a local scale of 1.5, and MAGNET_SCALE 1000
    /// gives a MagnetScale of 1.
    /// </summary>
    public void UpdateScale()
    {
        mTransform.localScale = Vector3.one * (GetAttrib(EPA.SCALE) * 0.001f);
        mUnitInfo.MagnetScale = GetAttrib(EPA.MAGNET_SCALE) * 0.001f;
    }
}
