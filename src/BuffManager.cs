using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位的Buff: one per unit. Buffs come from BuffPoolManager and stack: each AddBuff adds one more
/// with its own timer. The attribute changes of all buffs are summed per attribute.
/// </summary>
public class BuffManager
{
    private Unit mOwner;
    private List<Buff> mBuffList = new List<Buff>();
    /// <summary>
    /// 千分比加成 per EPA
    /// </summary>
    private int[] mMultiply = new int[(int)EPA.MAX];
    /// <summary>
    /// 数值加成 per EPA
    /// </summary>
    private int[] mAdd = new int[(int)EPA.MAX];

    public BuffManager(Unit owner)
    {
        mOwner = owner;
    }

    public Unit Owner
    {
        get { return mOwner; }
    }

    /// <summary>
    /// 生效中的Buff
    /// </summary>
    public List<Buff> BuffList
    {
        get { return mBuffList; }
    }

    /// <summary>
    /// A Once buff applies at once and is not kept.
    /// </summary>
    public void AddBuff(int id)
    {
        BuffBase buffBase = Singleton<BuffBaseManager>.Instance.GetItem(id);
        if (buffBase == null)
        {
            Debug.LogErrorFormat("BuffManager: 找不到表格数据BuffBase[{0}]", id);
            return;
        }

        Buff buff = Singleton<BuffPoolManager>.Instance.Spawn();
        buff.Reset(this, buffBase);
        if (buff.OnStart())
            mBuffList.Add(buff);
        else
            buff.OnDestroy();
    }

    /// <summary>
    /// Ends the buffs whose time is up.
    /// </summary>
    public void Update(float deltaTime)
    {
        // A copy: ending a buff can add or remove others.
        foreach (Buff buff in mBuffList.ToArray())
        {
            if (mBuffList.Contains(buff) && !buff.Update(deltaTime))
            {
                mBuffList.Remove(buff);
                buff.OnDestroy();
            }
        }
    }

    /// <summary>
    /// 清除所有Buff (on death)
    /// </summary>
    public void OnDestroy()
    {
        Buff[] buffs = mBuffList.ToArray();
        mBuffList.Clear();
        foreach (Buff buff in buffs)
        {
            buff.OnDestroy();
        }
    }

    /// <summary>
    /// The value with the buffs applied: 500 with 200‰ and +30 gives 500 + 500*200/1000 + 30 = 630.
    /// </summary>
    public int Apply(EPA idx, int value)
    {
        if (idx < 0 || idx >= EPA.MAX)
            return value;

        return value + value * mMultiply[(int)idx] / 1000 + mAdd[(int)idx];
    }

    /// <summary>
    /// Adds to the totals of one attribute; a buff that ends passes the negated values.
    /// </summary>
    public void Apply(EPA idx, int multiply, int add)
    {
        if (idx < 0 || idx >= EPA.MAX)
            return;

        mMultiply[(int)idx] += multiply;
        mAdd[(int)idx] += add;

        // Scale is only recomputed on demand.
        if (idx == EPA.SCALE || idx == EPA.MAGNET_SCALE)
            mOwner.UpdateScale();
    }
}
