/*
 * Defines serializable action events. Subclasses of the abstract EventData base report their kind
 * through Type and a short summary through EventContent. One subclass plays a visual effect, and
 * another plays sounds and can carry a list of EventSoundData entries. The ProtoInclude tags on
 * the base identify each subclass in serialized data, so they must stay unchanged once data
 * exists.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using UnityEngine;

namespace Data
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    [ProtoInclude(1, typeof (EventPlayEffect))]
    [ProtoInclude(4, typeof (EventSetDirection))]
    [ProtoInclude(13, typeof (EventPlaySound))]
    public abstract class EventData
    {
        public abstract EEvent Type();

        public virtual EventData Clone()
        {
            return GlobalScript.DeepCopy(this);
        }

        public abstract String EventContent();
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EventPlayEffect : EventData
    {
        String mEffectName = String.Empty;
        int mEffectTime = 3000;
        public Vector3 mOffset = Vector3.Zero;
        int mChance = 100;
        EEffectBindMode mBindMode = EEffectBindMode.PARENT;
        String mBonePath = String.Empty;

        public String EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        /// <summary>
        /// protobuf-net omits a value equal to DefaultValue when writing and keeps the field
        /// initializer when reading. The initializer and the attribute must therefore stay equal,
        /// at 3000 here.
        /// </summary>
        [DefaultValue(3000)]
        public int EffectTime
        {
            get { return mEffectTime; }
            set { mEffectTime = value; }
        }

        public Vector3 Offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }

        /// <summary>
        /// Same rule as EffectTime: the initializer and DefaultValue must both stay 100.
        /// </summary>
        [DefaultValue(100)]
        public int Chance
        {
            get { return mChance; }
            set { mChance = value; }
        }

        public EEffectBindMode BindMode
        {
            get { return mBindMode; }
            set { mBindMode = value; }
        }

        public String BonePath
        {
            get { return mBonePath; }
            set { mBonePath = value; }
        }

        public override EEvent Type()
        {
            return EEvent.PlayEffect;
        }

        public override string ToString()
        {
            return "播放特效";
        }

        public override string EventContent()
        {
            return String.Format("[{0}][{1}]]", mEffectName, mEffectTime);
        }
    }

    /// <summary>
    /// Not an EventData subclass but a plain sound entry held in EventPlaySound.SoundList, with its
    /// own pitch range and a Probability that defaults to 0.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EventSoundData
    {
        String mSoundName = String.Empty;
        float mLowPitch = 0.95f;
        float mHighPitch = 1.05f;
        int mProbability = 0;

        public String SoundName
        {
            get { return mSoundName; }
            set { mSoundName = value; }
        }

        /// <summary>
        /// The two pitch properties carry fixed tags 100 and 200 rather than implicit ones.
        /// </summary>
        [ProtoMember(100)]
        public float LowPitch
        {
            get { return mLowPitch; }
            set { mLowPitch = value; }
        }

        [ProtoMember(200)]
        public float HighPitch
        {
            get { return mHighPitch; }
            set { mHighPitch = value; }
        }

        public int Probability
        {
            get { return mProbability; }
            set { mProbability = value; }
        }

        public override string ToString()
        {
            return String.Format("[{0}][{1}][{2}][{3}]", SoundName, LowPitch, HighPitch, Probability);
        }

        public EventSoundData Clone()
        {
            return GlobalScript.DeepCopy(this);
        }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EventPlaySound : EventData
    {
        String mSoundName = String.Empty;
        float mLowPitch = 0.95f;
        float mHighPitch = 1.05f;
        System.Collections.Generic.List<EventSoundData> mSoundList = new System.Collections.Generic.List<EventSoundData>();
        public String SoundName
        {
            get { return mSoundName; }
            set { mSoundName = value; }
        }

        public float LowPitch
        {
            get { return mLowPitch; }
            set { mLowPitch = value; }
        }

        public float HighPitch
        {
            get { return mHighPitch; }
            set { mHighPitch = value; }
        }

        public System.Collections.Generic.List<EventSoundData> SoundList
        {
            get { return mSoundList; }
            set { mSoundList = value; }
        }

        public override EEvent Type()
        {
            return EEvent.PlaySound;
        }

        public override string ToString()
        {
            return "播放音效";
        }

        /// <summary>
        /// Reports only SoundName and the pitch range; SoundList entries are not included.
        /// </summary>
        public override string EventContent()
        {
            return String.Format("[{0}][{1}][{2}]", SoundName, LowPitch, HighPitch);
        }

    }

}
