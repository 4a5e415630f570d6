/*
 * Registry of live units: one list of all units, friend and enemy lists kept apart by camp, and
 * the local player. Units add themselves on spawn and on camp change, and remove themselves on
 * despawn.
 */
using System.Collections.Generic;

public class UnitManager : Singleton<UnitManager>
{
    private LocalPlayer mLocalPlayer;
    private List<Unit> mUnitInfos = new List<Unit>();
    private List<Unit> mFriendInfos = new List<Unit>();
    private List<Unit> mEnemyInfos = new List<Unit>();

    public LocalPlayer LocalPlayer
    {
        get { return mLocalPlayer; }
        set { mLocalPlayer = value; }
    }

    public List<Unit> UnitInfos
    {
        get { return mUnitInfos; }
    }

    public List<Unit> FriendInfos
    {
        get { return mFriendInfos; }
    }

    public List<Unit> EnemyInfos
    {
        get { return mEnemyInfos; }
    }

    /// <summary>
    /// Any camp other than FRIEND counts as the enemy side, so for a non-friend unit the friends
    /// are mEnemyInfos.
    /// </summary>
    public List<Unit> GetFriends(Unit unit)
    {
        return unit.UnitCamp == EUnitCamp.FRIEND ? mFriendInfos : mEnemyInfos;
    }

    public List<Unit> GetEnemies(Unit unit)
    {
        return unit.UnitCamp == EUnitCamp.FRIEND ? mEnemyInfos : mFriendInfos;
    }

    /// <summary>
    /// Repeated calls add no duplicates, and a changed camp moves the unit from one camp list to
    /// the other. A camp that is neither FRIEND nor ENEMY leaves both camp lists as they were.
    /// </summary>
    public void Add(Unit unit)
    {
        if (unit.UnitType == EUnitType.LOCAL_PLAYER && unit.IsMine)
            mLocalPlayer = unit as LocalPlayer;

        if (!mUnitInfos.Contains(unit))
            mUnitInfos.Add(unit);

        if (unit.UnitCamp == EUnitCamp.FRIEND)
        {
            if (!mFriendInfos.Contains(unit))
                mFriendInfos.Add(unit);

            if (mEnemyInfos.Contains(unit))
                mEnemyInfos.Remove(unit);
        }
        else if (unit.UnitCamp == EUnitCamp.ENEMY)
        {
            if (mFriendInfos.Contains(unit))
                mFriendInfos.Remove(unit);

            if (!mEnemyInfos.Contains(unit))
                mEnemyInfos.Add(unit);
        }
    }

    public void Remove(Unit unit)
    {
        if (mLocalPlayer == unit)
            mLocalPlayer = null;

        if (mUnitInfos.Contains(unit))
            mUnitInfos.Remove(unit);

        if (mFriendInfos.Contains(unit))
            mFriendInfos.Remove(unit);

        if (mEnemyInfos.Contains(unit))
            mEnemyInfos.Remove(unit);
    }

    public void Clear()
    {
        mLocalPlayer = null;
        mUnitInfos.Clear();
        mEnemyInfos.Clear();
        mFriendInfos.Clear();
    }
}
