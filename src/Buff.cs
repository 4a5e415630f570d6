/*
 * Runs one status effect on the owner of a BuffManager, with instances recycled through
 * BuffPoolManager. Reset configures a pooled instance. OnStart spawns its visual effects, applies
 * its change and adds any linked buffs. Update advances periodic applications and the lifetime by
 * the elapsed time it is given. OnDestroy undoes lasting changes, removes effects and pushes the
 * instance back to the pool. Changes reach the owner as multiply and add amounts through
 * BuffManager.Apply, except skill grants and god mode, which are handled separately.
 */
using System;
using UnityEngine;

public class Buff 
{
    private BuffManager mBuffManager;
    private BuffBase mBuffBase;
    private Data.EBuffType mBuffType;
    /// <summary>
    /// EPA.MAX means the buff has no attribute effect, so Apply does nothing.
    /// </summary>
    private EPA mAttrib = EPA.MAX;

    private float mCheckTime;
    private float mLeftTime;
    private float mDeltaTime;

    private int mMultiply;
    private int mAdded;

    private Transform mStartEffect;
    private Transform mKeepEffect;

    public int ID
    {
        get
        {
            return mBuffBase.ID;
        }
    }

    public BuffBase BuffBase
    {
        get
        {
            return mBuffBase;
        }
    }

    public float LeftTime
    {
        get
        {
            return mLeftTime;
        }
    }
    
    /// <summary>
    /// A pooled instance still holds the previous buff's fields, so this must run before OnStart.
    /// Time and Delta are milliseconds converted to seconds, so Time 5000 lasts 5 seconds.
    /// </summary>
    public void Reset(BuffManager buffManager, BuffBase buffBase)
    {
        mBuffManager = buffManager;
        mBuffBase = buffBase;
        mBuffType = (Data.EBuffType)buffBase.Type;

        mAttrib = EPA.MAX;
        if (!string.IsNullOrEmpty(buffBase.AttribEffect))
        {
            mAttrib = (EPA)Enum.Parse(typeof (EPA), buffBase.AttribEffect);
        }

        mCheckTime = 0;
        mLeftTime = buffBase.Time * 0.001f;
        mDeltaTime = buffBase.Delta * 0.001f;

        if (buffBase.AttribEffect != null)
        {
            mMultiply = mBuffBase.Multipy;
            mAdded = mBuffBase.Add;
        }
        else
        {
            mMultiply = 0;
            mAdded = 0;
        }
    }

    /// <summary>
    /// Delta buffs skip the immediate apply because their first Update does it. Returns false only
    /// for Once buffs.
    /// </summary>
    public bool OnStart()
    {
        mStartEffect = PlayEffect(mBuffBase.Effect, Data.EEffectBindMode.PARENT);
        mKeepEffect = PlayEffect(mBuffBase.KeepEffect, Data.EEffectBindMode.SUB);
        if (mBuffType != Data.EBuffType.Delta)
        {
            Apply(false);
        }
        if (mBuffBase.WithBuff != null)
        {
            for (int i = 0; i < mBuffBase.WithBuff.Length; i++)
            {
                mBuffManager.AddBuff(mBuffBase.WithBuff[i]);
            }
        }
        return mBuffType != Data.EBuffType.Once;
    }

    public bool Update(float deltaTime)
    {
        if (mBuffType == Data.EBuffType.Permanent)
        {
            return true;
        }

        if (mBuffType == Data.EBuffType.Delta)
        {
            // With Delta 500 and frames of 0.2 s, calls 1 and 4 apply. The check time after each
            // call is 0.3, 0.1, -0.1, then 0.2.
            if (mCheckTime <= 0)
            {
                mCheckTime += mDeltaTime;
                Apply(false);
            }
            mCheckTime -= deltaTime;
        }
        
        mLeftTime -= deltaTime;

        return mLeftTime > 0;
    }

    private void Apply(bool end)
    {
        if (mAttrib != EPA.MAX)
        {
            if (mAttrib == EPA.SKILL)
            {
                if (end)
                {
                    mBuffManager.Owner.RemoveSkillItem(mBuffBase.Add, false);
                }
                else
                {
                    mBuffManager.Owner.AddSkillItem(mBuffBase.Add, false);
                }
            }
            else if(mAttrib == EPA.GOD)
            {
                mBuffManager.Owner.ActionStatus.IsGod = !end;
            }
            else
            {
                // Ending passes the amounts negated, so a buff applied with 20 and 5 is undone
                // with -20 and -5.
                int multiplyValue = !end ? mMultiply : -mMultiply;
                int addValue = !end ? mAdded : -mAdded;
                mBuffManager.Apply(mAttrib, multiplyValue, addValue);
            }
        }
    }

    private Transform PlayEffect(string effectName, Data.EEffectBindMode type)
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return null;
        }
        // SUB parents the effect to the owner's transform; other modes only place it at the
        // owner's position and rotation.
        return type == Data.EEffectBindMode.SUB ?
            PoolPrefabHelper.SpawnPrefab(effectName, mBuffManager.Owner.Transform.position, mBuffManager.Owner.Transform.rotation, mBuffManager.Owner.Transform) :
            PoolPrefabHelper.SpawnPrefab(effectName, mBuffManager.Owner.Transform.position, mBuffManager.Owner.Transform.rotation);
    }

    /// <summary>
    /// Once buffs skip effect cleanup and reversal, and only Keep and Permanent changes are undone.
    /// The instance always returns to the pool, so nothing may use it again before Reset.
    /// </summary>
    public void OnDestroy()
    {
        if (mBuffType != Data.EBuffType.Once)
        {
            if (!string.IsNullOrEmpty(mBuffBase.EndEffect))
            {
                PoolPrefabHelper.DespawnPrefab(PlayEffect(mBuffBase.EndEffect, Data.EEffectBindMode.PARENT), 5);
            }
            if (mStartEffect)
            {
                PoolPrefabHelper.DespawnPrefab(mStartEffect);
            }
            mStartEffect = null;
            if (mKeepEffect)
            {
                PoolPrefabHelper.DespawnPrefab(mKeepEffect);
            }
            mKeepEffect = null;

            if (mBuffType == Data.EBuffType.Keep || mBuffType == Data.EBuffType.Permanent)
            {
                Apply(true);
            }
        }
        Singleton<BuffPoolManager>.Instance.Despawn(this);
    }

}
