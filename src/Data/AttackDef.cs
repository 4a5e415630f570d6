/*
 * Holds one attack definition as protobuf data. With ImplicitFields.AllPublic, the public
 * properties are what protobuf-net serializes; the private fields behind them are left out.
 * AttackType, the Path nodes and TriggerAttackDefs are nested contracts, and each triggered entry
 * is another AttackDef, so one definition can hold a tree of attacks. FramType is worked out from
 * AttackType and kept out of the data. Clone returns GlobalScript.DeepCopy of the whole
 * definition. Because implicit members get their field numbers from the public members rather than
 * from attributes, adding or renaming a public property can change how stored data is read back.
 */
using System.Collections.Generic;
using DG.Tweening;
using ProtoBuf;

namespace Data
{
    /// <summary>
    /// 攻击定义: one hit volume that an action spawns at TriggerTime. Every initial value is the type's
    /// default, because protobuf-net does not write default values.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AttackDef
    {
        /// <summary>
        /// 路径点 (百分之一单位)
        /// </summary>
        [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
        public class PathNode
        {
            /// <summary>
            /// These hold whole hundredths of a unit, so X = 150 places the node 1.5 units along x
            /// and Z = -50 half a unit back.
            /// </summary>
            int mX;
            int mY;
            int mZ;

            public int X
            {
                get { return mX; }
                set { mX = value; }
            }

            public int Y
            {
                get { return mY; }
                set { mY = value; }
            }

            public int Z
            {
                get { return mZ; }
                set { mZ = value; }
            }
        }

        /// <summary>
        /// Only these private fields hold the values, and the serializer skips them; it reads and
        /// writes the public property that wraps each one.
        /// </summary>
        int mTriggerTime;
        int mSkillBaseID;
        int mSkillLevel;
        ERace mRace;
        AttackFrame mAttackType;
        /// <summary>
        /// This starts as an empty list, so a definition stored without path nodes still has a Path
        /// that is not null. mTriggerAttackDefs starts empty for the same reason.
        /// </summary>
        List<PathNode> mPath = new List<PathNode>();
        PathType mPathType;
        int mModulus;
        int mDuration;
        int mHitCount;
        int mDelay;
        int mMaxHitCount;
        bool mMaxCountOuteDate;
        int mPassNum;
        bool mHitCollider;
        bool mRelativePosition;
        bool mRelativeRotation;
        int mBuffID;
        string mSelfEffect;
        /// <summary>
        /// This starts at Vector3.Zero, so when the stored data has no offset, the self effect has
        /// no offset either.
        /// </summary>
        Vector3 mSelfEffectOffset = Vector3.Zero;
        EStopMode mSelfEffectStopMode;
        int mSelfEffectDelayTime;
        string mSelfSound;
        string mHitedEffect;
        int mHitedEffectDelayTime;
        string mHitColliderEffect;
        List<AttackDef> mTriggerAttackDefs = new List<AttackDef>();

        /// <summary>
        /// 触发时间 (百分比, 35 = 0.35)
        /// </summary>
        public int TriggerTime
        {
            get { return mTriggerTime; }
            set { mTriggerTime = value; }
        }

        /// <summary>
        /// 技能ID
        /// </summary>
        public int SkillBaseID
        {
            get { return mSkillBaseID; }
            set { mSkillBaseID = value; }
        }

        /// <summary>
        /// 技能等级 (小于0: 没有该技能时触发)
        /// </summary>
        public int SkillLevel
        {
            get { return mSkillLevel; }
            set { mSkillLevel = value; }
        }

        /// <summary>
        /// 攻击对象
        /// </summary>
        public ERace Race
        {
            get { return mRace; }
            set { mRace = value; }
        }

        /// <summary>
        /// 攻击框
        /// </summary>
        public AttackFrame AttackType
        {
            get { return mAttackType; }
            set { mAttackType = value; }
        }

        /// <summary>
        /// 攻击框类型, taken from AttackType.
        /// </summary>
        [ProtoIgnore]
        public EHitDefnitionFrame FramType
        {
            // When AttackType is null, this returns the enum's default value instead of throwing.
            // ProtoIgnore keeps this derived value out of the stored data, because it always
            // follows AttackType.
            get { return mAttackType != null ? mAttackType.Type() : default(EHitDefnitionFrame); }
        }

        /// <summary>
        /// 路径 (百分之一单位)
        /// </summary>
        public List<PathNode> Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        /// <summary>
        /// 路径类型
        /// </summary>
        public PathType PathType
        {
            get { return mPathType; }
            set { mPathType = value; }
        }

        /// <summary>
        /// 伤害系数 (千分比)
        /// </summary>
        public int Modulus
        {
            // This is in thousandths, so 1000 keeps the base value, 1500 multiplies it by 1.5 and
            // 500 halves it.
            get { return mModulus; }
            set { mModulus = value; }
        }

        /// <summary>
        /// 持续时间 (毫秒, 不大于0时用FIRE_RATE)
        /// </summary>
        public int Duration
        {
            // Both 0 and -20 fall back to FIRE_RATE, while 250 lasts a quarter of a second.
            get { return mDuration; }
            set { mDuration = value; }
        }

        /// <summary>
        /// 攻击次数 (不大于0时每0.02秒一次)
        /// </summary>
        public int HitCount
        {
            get { return mHitCount; }
            set { mHitCount = value; }
        }

        /// <summary>
        /// 延迟 (毫秒)
        /// </summary>
        public int Delay
        {
            // The value is in milliseconds, so 400 is 0.4 s.
            get { return mDelay; }
            set { mDelay = value; }
        }

        /// <summary>
        /// 最大命中数 (-1 不限)
        /// </summary>
        public int MaxHitCount
        {
            get { return mMaxHitCount; }
            set { mMaxHitCount = value; }
        }

        /// <summary>
        /// 达到最大命中数后结束
        /// </summary>
        public bool MaxCountOuteDate
        {
            get { return mMaxCountOuteDate; }
            set { mMaxCountOuteDate = value; }
        }

        /// <summary>
        /// 同一目标最多命中次数 (0 不限)
        /// </summary>
        public int PassNum
        {
            // With PassNum 2, one target can be hit at most twice by this attack, while other
            // targets can still be hit.
            get { return mPassNum; }
            set { mPassNum = value; }
        }

        /// <summary>
        /// 碰到阻挡结束
        /// </summary>
        public bool HitCollider
        {
            get { return mHitCollider; }
            set { mHitCollider = value; }
        }

        /// <summary>
        /// 跟随位置
        /// </summary>
        public bool RelativePosition
        {
            get { return mRelativePosition; }
            set { mRelativePosition = value; }
        }

        /// <summary>
        /// 跟随朝向
        /// </summary>
        public bool RelativeRotation
        {
            get { return mRelativeRotation; }
            set { mRelativeRotation = value; }
        }

        /// <summary>
        /// 命中Buff
        /// </summary>
        public int BuffID
        {
            get { return mBuffID; }
            set { mBuffID = value; }
        }

        /// <summary>
        /// 自身特效
        /// </summary>
        public string SelfEffect
        {
            get { return mSelfEffect; }
            set { mSelfEffect = value; }
        }

        /// <summary>
        /// 自身特效偏移
        /// </summary>
        public Vector3 SelfEffectOffset
        {
            get { return mSelfEffectOffset; }
            set { mSelfEffectOffset = value; }
        }

        /// <summary>
        /// 自身特效结束方式
        /// </summary>
        public EStopMode SelfEffectStopMode
        {
            get { return mSelfEffectStopMode; }
            set { mSelfEffectStopMode = value; }
        }

        /// <summary>
        /// 自身特效延迟消失 (毫秒)
        /// </summary>
        public int SelfEffectDelayTime
        {
            // The value is in milliseconds, so 1500 delays the self effect's disappearance by 1.5
            // s.
            get { return mSelfEffectDelayTime; }
            set { mSelfEffectDelayTime = value; }
        }

        /// <summary>
        /// 自身音效
        /// </summary>
        public string SelfSound
        {
            get { return mSelfSound; }
            set { mSelfSound = value; }
        }

        /// <summary>
        /// 受击特效
        /// </summary>
        public string HitedEffect
        {
            get { return mHitedEffect; }
            set { mHitedEffect = value; }
        }

        /// <summary>
        /// 受击特效消失时间 (毫秒)
        /// </summary>
        public int HitedEffectDelayTime
        {
            get { return mHitedEffectDelayTime; }
            set { mHitedEffectDelayTime = value; }
        }

        /// <summary>
        /// 碰撞阻挡特效
        /// </summary>
        public string HitColliderEffect
        {
            get { return mHitColliderEffect; }
            set { mHitColliderEffect = value; }
        }

        /// <summary>
        /// 结束时触发的攻击
        /// </summary>
        public List<AttackDef> TriggerAttackDefs
        {
            // Each entry is a full AttackDef with its own TriggerAttackDefs, so attacks can
            // trigger attacks to any depth. A definition whose list is empty triggers nothing when
            // it ends.
            get { return mTriggerAttackDefs; }
            set { mTriggerAttackDefs = value; }
        }

        /// <summary>
        /// Deep copy: HitDefinition changes its copy (Modulus, HitCollider, PathType, Path).
        /// </summary>
        public AttackDef Clone()
        {
            // A caller that changes Modulus, HitCollider, PathType or Path must work on this
            // result, so that the definition it was copied from keeps its stored values.
            return GlobalScript.DeepCopy(this);
        }
    }
}
