/*
 * Runs one attack's hit volume from placement to removal. Init copies the AttackDef, works out the
 * duration and the number of hit ticks, and places the box at the owner's pose or a given one.
 * After the def's delay it sizes the box, spawns its effect and starts its path tween, and only
 * then does mOutofDate clear so FixedUpdate can act. Each physics step, FixedUpdate steers homing
 * shots and fires due hit ticks through CheckHit against the units that OnTriggerEnter and
 * OnTriggerExit keep in mEnemys and mFriends. On expiry it cleans up, spawns follow-up definitions
 * and hands itself to HitDefinitionPoolManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using DG.Tweening;
using Vector3 = UnityEngine.Vector3;

public class HitDefinition : MonoBehaviour
{
    private AttackDef mData;
    private Unit mOwner;
    private Transform mTransform;
    private BoxCollider mBoxCollider;
    private Vector3 mInitPos;
    private Quaternion mInitRot;
    private float mDuration;
    /// <summary>
    /// Number of evenly spaced hit ticks spread over mDuration.
    /// </summary>
    private int mHitCount;
    private float mLifeTime;
    /// <summary>
    /// Set by OnTriggerEnter when the box touches a blocking layer and no bounce skill applies;
    /// FixedUpdate expires the volume on it when HitCollider is set.
    /// </summary>
    private bool mHitCollider;
    /// <summary>
    /// Counts every ProcessHit across all targets, checked against MaxHitCount.
    /// </summary>
    private int mHitSuccessCount;
    /// <summary>
    /// Index of the next hit tick still to be consumed.
    /// </summary>
    private int mLastHitCount;
    private int mBurstCoefficient;                                          //伤害爆发率
    /// <summary>
    /// While true, FixedUpdate returns at once; it starts true and is cleared only by the delayed
    /// callback in Init.
    /// </summary>
    private bool mOutofDate = true;                                         //是否已过期
    /// <summary>
    /// Holds per-unit hit counts so PassNum can cap how often one unit is hit; cleared on expiry.
    /// </summary>
    private Dictionary<Unit, int> mPassCounts = new Dictionary<Unit, int>();    //被击中目标累计值
    /// <summary>
    /// Units currently inside the trigger, split by camp and kept up to date by OnTriggerEnter and
    /// OnTriggerExit.
    /// </summary>
    private List<Unit> mEnemys = new List<Unit>();
    private List<Unit> mFriends = new List<Unit>();
    private Transform mSelfEffect;

    void Awake()
    {
        mTransform = transform;
        mBoxCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Passes init as false so the given pos and rot are kept instead of being overwritten with the
    /// owner's transform.
    /// </summary>
    public void Init(AttackDef data, Unit owner, Vector3 pos, Quaternion rot, int burstCoefficient)
    {
        mInitPos = pos;
        mInitRot = rot;
        Init(data, owner, burstCoefficient, false);
    }

    public void Init(AttackDef data, Unit owner, int burstCoefficient = 0, bool init = true)
    {
        // Later changes to Modulus, HitCollider, Path and PathType are made on mData, the result
        // of Clone, not on the data argument.
        mData = data.Clone();
        mOwner = owner;
        if (mOwner != null)
        {
            mOwner.HitDefinitionCount++;
        }
        mBurstCoefficient = burstCoefficient;
        if (mBurstCoefficient > 0)
        {
            // The burst coefficient is per mille: Modulus 200 with burst 1500 gives floor(200 *
            // 1500 * 0.001) = 300. Zero or a negative value leaves Modulus as it is.
            mData.Modulus = Mathf.FloorToInt(mData.Modulus * mBurstCoefficient * 0.001f);
        }
        // With ChuanQiangJian, blocking-layer contact is ignored, because OnTriggerEnter tests
        // HitCollider first, so walls neither stop nor bounce the volume.
        if (mOwner.ContainsSkill(ESkillType.ChuanQiangJian))
        {
            mData.HitCollider = false;
        }
        if (init)
        {
            mInitPos = mOwner.Transform.position;
            mInitRot = mOwner.Transform.rotation;
        }
        // Duration is in milliseconds; when it is unset, the owner's FIRE_RATE attribute is read
        // as milliseconds instead.
        if (mData.Duration > 0)
        {
            mDuration = mData.Duration * 0.001f;
        }
        else
        {
            mDuration = mOwner.GetAttrib(EPA.FIRE_RATE) * 0.001f;
        }
        if (mData.HitCount > 0)
        {
            mHitCount = mData.HitCount;
        }
        else
        {
            // Defaults to 50 ticks per second, rounded up: a duration of 0.47 s gives 23.5, which
            // becomes 24.
            mHitCount = Mathf.CeilToInt(mDuration * 50);
        }
        mLifeTime = 0;
        mHitCollider = false;
        mOutofDate = true;
        mHitSuccessCount = 0;
        mLastHitCount = 0;

        // Path nodes are hundredths in the owner's local frame, turned by mInitRot. The box starts
        // at the first node and faces the last node's horizontal direction, with Y dropped.
        if (mData.Path.Count > 0)
        {
            mTransform.position = mInitPos + mInitRot * new Vector3(mData.Path[0].X * 0.01f, mData.Path[0].Y * 0.01f, mData.Path[0].Z * 0.01f);
            mTransform.rotation = Quaternion.LookRotation(mInitRot * new Vector3(mData.Path[mData.Path.Count - 1].X * 0.01f, 0, mData.Path[mData.Path.Count - 1].Z * 0.01f));
            // RANGE_BONUS replaces the last node's dominant axis (Z when |Z| >= |X|, else X) and
            // keeps its sign, with zero counted as negative. With a last node of (0,0,800), a
            // bonus of 1000 makes Z 1000 and a bonus of 600 makes it 600. Facing is already set
            // from the unchanged node.
            if (mOwner.GetAttrib(EPA.RANGE_BONUS) > 0)
            {
                if (Mathf.Abs(mData.Path[mData.Path.Count - 1].Z) >= Mathf.Abs(mData.Path[mData.Path.Count - 1].X))
                {
                    mData.Path[mData.Path.Count - 1].Z = mData.Path[mData.Path.Count - 1].Z <= 0 ? -mOwner.GetAttrib(EPA.RANGE_BONUS) : mOwner.GetAttrib(EPA.RANGE_BONUS);
                }
                else
                {
                    mData.Path[mData.Path.Count - 1].X = mData.Path[mData.Path.Count - 1].X <= 0 ? -mOwner.GetAttrib(EPA.RANGE_BONUS) : mOwner.GetAttrib(EPA.RANGE_BONUS);
                }
            }
        }
        else
        {
            mTransform.position = mInitPos;
            mTransform.rotation = mInitRot;
        }

        // Delay is in milliseconds. Clearing mOutofDate at the end of this callback is what holds
        // all hits until the delay has passed.
        DOVirtual.DelayedCall(mData.Delay * 0.001f, () =>
        {
            UpdateAttackFrame();
            if (!string.IsNullOrEmpty(mData.SelfEffect))
            {
                // The effect is parented to the box so it travels with it; its local pose is
                // reset, then offset by SelfEffectOffset in hundredths.
                mSelfEffect = PoolPrefabHelper.SpawnPrefab(mData.SelfEffect, Vector3.zero, Quaternion.identity, mTransform);
                mSelfEffect.localPosition = mData.SelfEffectOffset.UnityVector3;
                mSelfEffect.localRotation = Quaternion.identity;
                mSelfEffect.localScale = Vector3.one;
            }
            if (!string.IsNullOrEmpty(mData.SelfSound))
            {
                mOwner.PlayAudio(mData.SelfSound);
            }
            // Only paths of two or more nodes get a tween; a single node stays at its start unless
            // the Relative flags move it.
            if(mData.Path.Count > 1)
            {
                // The ZhuiZongJian skill gets no tween here, because FixedUpdate moves and steers
                // the box each step.
                if (mOwner.ContainsSkill(ESkillType.ZhuiZongJian))
                {
                }
                else if(mOwner.ContainsSkill(ESkillType.WanQuDanDao)) 
                {
                    // Builds four points from the first node to Path[1], with the inner points at
                    // 33% and 66% shifted by +1 and -1 unit across the dominant axis. For Path[1]
                    // = (0,0,1000) the local points are (1,0,3.3), (-1,0,6.6) and (0,0,10), and
                    // CatmullRom bends through them.
                    Vector3[] path = new Vector3[4];
                    mData.PathType = PathType.CatmullRom;
                    if (Mathf.Abs(mData.Path[mData.Path.Count - 1].Z) >= Mathf.Abs(mData.Path[mData.Path.Count - 1].X))
                    {
                        path[0] = mInitPos + mInitRot * new Vector3(mData.Path[0].X * 0.01f, mData.Path[0].Y * 0.01f, mData.Path[0].Z * 0.01f);
                        path[1] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.33f  + 1, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.33f);
                        path[2] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.66f - 1, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.66f);
                        path[3] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f);   
                    }
                    else
                    {
                        path[0] = mInitPos + mInitRot * new Vector3(mData.Path[0].X * 0.01f, mData.Path[0].Y * 0.01f, mData.Path[0].Z * 0.01f);
                        path[1] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.33f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.33f + 1);
                        path[2] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.66f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.66f - 1);
                        path[3] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f);
                    }
                    mTransform.DOPath(path, mDuration, mData.PathType, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear);
                }
                else if(mOwner.ContainsSkill(ESkillType.ZheSheDanDao))
                {
                    // Uses the same four-point layout with offsets of ±1.5 units and a Linear
                    // path, so the box moves in straight zigzag segments.
                    Vector3[] path = new Vector3[4];
                    mData.PathType = PathType.Linear;
                    if (Mathf.Abs(mData.Path[mData.Path.Count - 1].Z) >= Mathf.Abs(mData.Path[mData.Path.Count - 1].X))
                    {
                        path[0] = mInitPos + mInitRot * new Vector3(mData.Path[0].X * 0.01f, mData.Path[0].Y * 0.01f, mData.Path[0].Z * 0.01f);
                        path[1] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.33f + 1.5f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.33f);
                        path[2] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.66f - 1.5f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.66f);
                        path[3] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f);
                    }
                    else
                    {
                        path[0] = mInitPos + mInitRot * new Vector3(mData.Path[0].X * 0.01f, mData.Path[0].Y * 0.01f, mData.Path[0].Z * 0.01f);
                        path[1] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.33f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.33f + 1.5f);
                        path[2] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f * 0.66f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f * 0.66f - 1.5f);
                        path[3] = mInitPos + mInitRot * new Vector3(mData.Path[1].X * 0.01f, mData.Path[1].Y * 0.01f, mData.Path[1].Z * 0.01f);
                    }
                    mTransform.DOPath(path, mDuration, mData.PathType, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear); 
                }
                else
                {
                    Vector3[] path = new Vector3[mData.Path.Count];
                    for (int i = 0; i < mData.Path.Count; ++i)
                    {
                        path[i] = mInitPos + mInitRot * new Vector3(mData.Path[i].X * 0.01f, mData.Path[i].Y * 0.01f, mData.Path[i].Z * 0.01f);
                    }
                    // SetLookAt(0.01f) keeps the box facing slightly ahead along the path, and
                    // linear easing gives constant speed over mDuration.
                    mTransform.DOPath(path, mDuration, mData.PathType, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear);
                }
            }
            
            mOutofDate = false;
        });
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so hit timing follows physics
    /// steps.
    /// </summary>
    void FixedUpdate()
    {
        if(mOutofDate)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        // Any of three conditions expires the volume: the owner has lost its UnitInfo, the
        // lifetime has reached the duration, or MaxHitCount is reached while MaxCountOuteDate is
        // set.
        if(mOwner.UnitInfo == null)
        {
            mOutofDate = true;
        }
        else if(mLifeTime >= mDuration)
        {
            mOutofDate = true;
        }
        else if(mData.MaxHitCount > 0 && mData.MaxCountOuteDate && mHitSuccessCount >= mData.MaxHitCount)
        {
            mOutofDate = true;
        }
        if(mData.HitCollider && mHitCollider)
        {
            mOutofDate = true;
            // HitColliderEffect takes priority over HitedEffect, spawned at the box's pose and
            // despawned after HitedEffectDelayTime milliseconds.
            string hitedEffect = !string.IsNullOrEmpty(mData.HitColliderEffect) ? mData.HitColliderEffect : mData.HitedEffect;
            if(!string.IsNullOrEmpty(hitedEffect))
            {
                Transform effect = PoolPrefabHelper.SpawnPrefab(hitedEffect, mTransform.position, mTransform.rotation);
                PoolPrefabHelper.DespawnPrefab(effect, mData.HitedEffectDelayTime * 0.001f);
            }
        }

        if (mOutofDate)
        {
            // Kills the path tween so it no longer drives this transform.
            DOTween.Kill(mTransform, false);
            mPassCounts.Clear();
            if(mSelfEffect != null)
            {
                // In IMMEDIATE mode the effect is detached and despawned after SelfEffectDelayTime
                // milliseconds, so it lingers where it was; otherwise it is despawned with the
                // default call.
                if(mData.SelfEffectStopMode == EStopMode.IMMEDIATE)
                {
                    mSelfEffect.parent = null;
                    PoolPrefabHelper.DespawnPrefab(mSelfEffect, mData.SelfEffectDelayTime * 0.001f);
                }
                else
                {
                    PoolPrefabHelper.DespawnPrefab(mSelfEffect);
                }
                mSelfEffect = null;
            }
            if (mData.TriggerAttackDefs.Count > 0)
            {
                for (int i = 0; i < mData.TriggerAttackDefs.Count; ++i)
                {
                    HitDefinition hitDefinition = HitDefinitionPoolManager.Instance.Spawn();
                    // Each follow-up starts at the current position with identity rotation, and
                    // gets the same burst coefficient, which scales its own Modulus again.
                    hitDefinition.Init(mData.TriggerAttackDefs[i], mOwner, mTransform.position, Quaternion.identity, mBurstCoefficient);
                }
            }

            HitDefinitionPoolManager.Instance.Despawn(this);
            if (mOwner != null)
            {
                // Matches the increment in Init, so the owner's count reflects live definitions.
                mOwner.HitDefinitionCount--;
            }
        }
        else
        {
            // These flags snap the box to the owner each step, overriding any tween position or
            // rotation.
            if(mData.RelativePosition)
            {
                mTransform.position = mOwner.Transform.position;
            }
            if(mData.RelativeRotation)
            {
                mTransform.rotation = mOwner.Transform.rotation;
            }

            // Homing speed covers the last node's larger absolute X or Z over the duration: 1000
            // hundredths over 0.5 s gives 1000 / 50 = 20 units per second.
            if(mOwner.ContainsSkill(ESkillType.ZhuiZongJian) && mData.Path.Count > 1)
            {
                int distance = 0;
                if (Mathf.Abs(mData.Path[mData.Path.Count - 1].Z) >= Mathf.Abs(mData.Path[mData.Path.Count - 1].X))
                {
                    distance = mData.Path[mData.Path.Count - 1].Z <= 0 ? -mData.Path[mData.Path.Count - 1].Z : mData.Path[mData.Path.Count - 1].Z;
                }
                else
                {
                    distance = mData.Path[mData.Path.Count - 1].X <= 0 ? -mData.Path[mData.Path.Count - 1].X : mData.Path[mData.Path.Count - 1].X;
                }
                mTransform.Translate(Vector3.forward * (distance / (mDuration * 100)) * Time.deltaTime);
                // Within 5 units, the first unit in the returned array, other than the owner, that
                // lies less than 40 degrees off forward turns the box 10% of the way toward it
                // this step; scanning then stops.
                Collider[] colliders =  Physics.OverlapSphere(mTransform.position, 5.0f, LayerMaskHelper.UnitLayerMask);
                for(int i = 0; i < colliders.Length; ++i)
                {
                    if(colliders[i].transform != mOwner.Transform)
                    {
                        float angle = Vector3.Angle((colliders[i].transform.position - mTransform.position).normalized, mTransform.forward.normalized);//计算前方向和到目标的角度
                        if (angle < 40)
                        {
                            float dx = colliders[i].transform.position.x - mTransform.position.x;
                            float dz = colliders[i].transform.position.z - mTransform.position.z;
                            //求得z轴与目标的夹角, Atan2求的是与x轴的弧度，
                            float aAngleZ = Mathf.Atan2(dx, dz);
                            //角度旋转
                            mTransform.rotation = Quaternion.Slerp(mTransform.rotation, Quaternion.Euler(new Vector3(0f, aAngleZ * Mathf.Rad2Deg, 0f)), 0.1f);
                            break;
                        }
                    }
                }
            }
            bool checkInHitArea = false;
            // MaxHitCount -1 means unlimited, and 0 blocks all hits. The check runs once per step,
            // so one CheckHit with several units inside can pass the limit.
            if (mData.MaxHitCount == -1 || mHitSuccessCount < mData.MaxHitCount)
            {
                while (mLastHitCount < mHitCount)
                {
                    // Tick k falls at k * mDuration / mHitCount. Every tick before the end of this
                    // step is consumed, but CheckHit runs at most once per step, so a 0.04 s step
                    // over ticks spaced 0.02 s apart uses two ticks for one check.
                    float lastHitTime = mLastHitCount * mDuration / mHitCount;
                    if (lastHitTime >= mLifeTime + deltaTime)
                    {
                        break;
                    }
                    if (!checkInHitArea)
                    {
                        checkInHitArea = true;
                        CheckHit(mOwner);
                    }
                    mLastHitCount++;
                }
            }
            mLifeTime += deltaTime;
        }
    }

    /// <summary>
    /// Cuboid sizes are hundredths, so a width of 200 gives 2 units, or 3 with ZiDanBianDa; other
    /// frame types leave the scale as it is.
    /// </summary>
    void UpdateAttackFrame()
    {
        float expandMultiple = 1.0f;
        if (mOwner.ContainsSkill(ESkillType.ZiDanBianDa))
        {
            expandMultiple = 1.5f;
        }

        switch (mData.FramType)
        {
            case EHitDefnitionFrame.Cuboid:
                FrameCuboid cuboid = (FrameCuboid)mData.AttackType;
                mTransform.localScale = new Vector3(cuboid.Width * 0.01f, cuboid.Height * 0.01f, cuboid.Length * 0.01f) * expandMultiple;
                break;
        }
    }

    /// <summary>
    /// SELF buffs the owner. ENEMY tries both lists when any of the three level instances exists
    /// and leaves the filtering to CanHit; otherwise it picks the opposing list by the owner's
    /// camp. FRIEND applies buffs only, with no damage, to the owner's own side.
    /// </summary>
    private void CheckHit(Unit self)
    {        
        if(mData.Race == ERace.SELF)
        {
            ProcessBuff(self);
        }
        else if(mData.Race == ERace.ENEMY)
        {
            if (OfflineTurbulenceLevel.Instance != null || OnlineTurbulenceLevel.Instance != null || OnlineTimeLimit.Instance != null)
            {
                for (int i = 0; i < mEnemys.Count; ++i)
                {
                    if (CanHit(self, mEnemys[i]))
                    {
                        ProcessHit(mEnemys[i]);
                    }
                }
                for (int i = 0; i < mFriends.Count; ++i)
                {
                    if (CanHit(self, mFriends[i]))
                    {
                        ProcessHit(mFriends[i]);
                    }
                }
            }
            else
            {
                if (mOwner.UnitCamp != EUnitCamp.ENEMY)
                {
                    for (int i = 0; i < mEnemys.Count; ++i)
                    {
                        if (CanHit(self, mEnemys[i]))
                        {
                            ProcessHit(mEnemys[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mFriends.Count; ++i)
                    {
                        if (CanHit(self, mFriends[i]))
                        {
                            ProcessHit(mFriends[i]);
                        }
                    }
                }
            }       
        }
        else if(mData.Race == ERace.FRIEND)
        {
            if (mOwner.UnitCamp != EUnitCamp.ENEMY)
            {
                for (int i = 0; i < mFriends.Count; ++i)
                {
                    if (CanHit(self, mFriends[i]))
                    {
                        ProcessBuff(mFriends[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < mEnemys.Count; ++i)
                {
                    if (CanHit(self, mEnemys[i]))
                    {
                        ProcessBuff(mEnemys[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks reject in order. SELF races may target the owner itself, and the owner's ParentOwner
    /// is always skipped. A unit with no pass-count entry passes the PassNum test.
    /// </summary>
    private bool CanHit(Unit self, Unit target)
    {
        if(target.Dead)
        {
            return false;
        }
        if(target.ActionStatus.IsGod)
        {
            return false;
        }

        if(mData.Race != ERace.SELF && self == target)
        {
            return false;
        }
        if (self.ParentOwner != null && self.ParentOwner == target)
        {
            return false;
        }
        if (OnlineTeamLevel.Instance != null && mData.Race == ERace.ENEMY && self.UnitCamp == target.UnitCamp)
        {
            return false;
        }
        if(mData.Race == ERace.FRIEND && self.UnitCamp != target.UnitCamp)
        {
            return false;
        }

        if (!target.ActionStatus.CanHurt)
        {
            return false;
        }
        int passCount = 0;
        if(mData.PassNum > 0 && mPassCounts.TryGetValue(target, out passCount) && passCount >= mData.PassNum)
        {
            return false;
        }
        return true;
    }

    private bool ProcessHit(Unit target)
    {
        int passCount;
        // Pass counts are tracked only when PassNum is positive, matching the test in CanHit.
        if (mData.PassNum > 0)
        {
            passCount = 0;
            mPassCounts.TryGetValue(target, out passCount);
            passCount += 1;                   
            mPassCounts[target] = passCount;
        }
        mHitSuccessCount++;

        int damage;
        // Damage comes from MathUtility using the Modulus after burst scaling, and the owner's
        // statistics are updated with the same value.
        ECombatResult combatResult = MathUtility.CalculateCombat(mOwner, target, mData.Modulus, out damage);
        target.Hurt(mOwner, damage, combatResult);
        mOwner.AddDamageStatistics(damage);
        ProcessBuff(target);
        PlayHitEffect(target);
        return true;
    }

    private void ProcessBuff(Unit target)
    {
        // A BuffID of zero or less means the attack carries no buff.
        if (mData.BuffID <= 0)
        {
            return;
        }
        target.AddBuff(mData.BuffID);
    }

    private void PlayHitEffect(Unit target)
    {
        if (!string.IsNullOrEmpty(mData.HitedEffect))
        {
            // The effect spawns on the box bounds nearest the target and faces from the target
            // toward the box.
            Vector3 point = mBoxCollider.ClosestPointOnBounds(target.Transform.position);
            Transform effect = PoolPrefabHelper.SpawnPrefab(mData.HitedEffect, point, Quaternion.LookRotation((mTransform.position - target.Transform.position).normalized));
            PoolPrefabHelper.DespawnPrefab(effect, mData.HitedEffectDelayTime * 0.001f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (mData.HitCollider && LayerMaskHelper.CompareLayer(other.gameObject.layer, LayerMaskHelper.HitBlockLayerMask))
        {
            // TanLi casts forward up to 5 units for the wall normal, reflects, and restarts the
            // tween from the hit point over the full mDuration. The new length is the last node's
            // larger absolute X or Z, so (300,0,-800) gives 8 units. If the cast misses, nothing
            // changes.
            if (mOwner.ContainsSkill(ESkillType.TanLi))
            {
                RaycastHit hit;
                if(Physics.Raycast(mTransform.position, mTransform.forward, out hit, 5.0f, LayerMaskHelper.HitBlockLayerMask))
                {
                    Vector3 reflection = Vector3.Reflect(mTransform.forward, hit.normal);
                    Ray ray = new Ray(hit.point, reflection);
                    DOTween.Kill(mTransform, false);
                    Vector3[] path = new Vector3[2];
                    Data.AttackDef.PathNode lastPathNode = mData.Path[mData.Path.Count - 1];
                    int z = Mathf.Abs(lastPathNode.Z);
                    int x = Mathf.Abs(lastPathNode.X);
                    path[0] = hit.point;
                    path[1] = ray.GetPoint(z < x ? x * 0.01f : z * 0.01f);
                    mTransform.DOPath(path, mDuration, mData.PathType, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear);
                }
            }
            else if(mOwner.ContainsSkill(ESkillType.HuiXuan))
            {
                // Reflecting the unit forward vector about itself gives its reverse, so HuiXuan
                // sends the box straight back. Neither bounce sets mHitCollider, so expiry still
                // comes from the lifetime.
                Vector3 reflection = Vector3.Reflect(mTransform.forward, mTransform.forward.normalized);
                Ray ray = new Ray(mBoxCollider.ClosestPointOnBounds(other.transform.position), reflection);
                DOTween.Kill(mTransform, false);
                Vector3[] path = new Vector3[2];
                Data.AttackDef.PathNode lastPathNode = mData.Path[mData.Path.Count - 1];
                int z = Mathf.Abs(lastPathNode.Z);
                int x = Mathf.Abs(lastPathNode.X);
                path[0] = ray.GetPoint(0);
                path[1] = ray.GetPoint(z < x ? x * 0.01f : z * 0.01f);
                mTransform.DOPath(path, mDuration, mData.PathType, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear);
            }
            else
            {
                mHitCollider = true;
            }             
        }
        else if(LayerMaskHelper.CompareLayer(other.gameObject.layer, LayerMaskHelper.UnitLayerMask))
        {
            UnitInfo unitInfo = other.GetComponent<UnitInfo>();
            if(unitInfo == null)
            {
                return;
            }
            // Each unit is added once, to the list for its camp; units of other camps are ignored.
            if (unitInfo.UnitCamp == EUnitCamp.ENEMY)
            {                
                if(!mEnemys.Contains(unitInfo.Unit))
                {
                    mEnemys.Add(unitInfo.Unit);
                }
            }
            else if (unitInfo.UnitCamp == EUnitCamp.FRIEND)
            {
                if(!mFriends.Contains(unitInfo.Unit))
                {
                    mFriends.Add(unitInfo.Unit);
                }                
            }           
        }  
    }

    void OnTriggerExit(Collider other)
    {
        if (LayerMaskHelper.CompareLayer(other.gameObject.layer, LayerMaskHelper.UnitLayerMask))
        {
            UnitInfo unitInfo = other.GetComponent<UnitInfo>();
            if (unitInfo == null)
            {
                return;
            }
            if (unitInfo.UnitCamp == EUnitCamp.ENEMY)
            {
                if (mEnemys.Contains(unitInfo.Unit))
                {
                    mEnemys.Remove(unitInfo.Unit);
                }               
            }
            else if (unitInfo.UnitCamp == EUnitCamp.FRIEND)
            {
                if (mFriends.Contains(unitInfo.Unit))
                {
                    mFriends.Remove(unitInfo.Unit);
                }              
            }
        }
    }
}
