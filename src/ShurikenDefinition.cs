/*
 * Deals damage when its trigger collider touches a unit: OnTriggerEnter filters by unit layer and
 * UnitInfo, CanHit rejects invalid targets, and ProcessHit counts the hit and calls Hurt on the
 * target. Init must run first, since collisions are ignored until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShurikenDefinition : MonoBehaviour
{
    private Unit mOwner;
    private int mPassNum = 0;
    private bool mOutofDate = true;
    /// <summary>
    /// Hits per target; with mPassNum 2, a third contact with the same unit is rejected because 2
    /// &gt;= 2. A value of zero or less means no limit.
    /// </summary>
    private Dictionary<Unit, int> mPassCounts = new Dictionary<Unit, int>();
    public void Init(Unit owner, int passNum)
    {
        mOwner = owner;
        mOutofDate = false;
        mPassNum = passNum;
    }

    void CheckHit(Unit self, Unit target)
    {
        if (!CanHit(self, target))
            return;
        ProcessHit(target);
    }

    bool CanHit(Unit self, Unit target)
    {
        if (target.Dead) return false;
        if (target.ActionStatus.IsGod) return false;

        if (self == target) return false;
        if(self.ParentOwner != null && self.ParentOwner == target)
            return false;

        // Same-camp units are spared only while an OnlineTeamLevel instance exists.
        if (OnlineTeamLevel.Instance != null && self.UnitCamp == target.UnitCamp)
            return false;

        int passCount = 0;
        if (mPassNum > 0 && mPassCounts.TryGetValue(target, out passCount))
        {
            if (passCount >= mPassNum)
                return false;
        }
        return true;
    }

    bool ProcessHit(Unit target)
    {
        int passCount = 0;
        mPassCounts.TryGetValue(target, out passCount);
        ++passCount;
        mPassCounts[target] = passCount;

        int damage;
        ECombatResult combatResult = MathUtility.CalculateCombat(mOwner, target, 1000, out damage);

        target.Hurt(mOwner, damage, combatResult);
        mOwner.AddDamageStatistics(damage);

        return true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (mOutofDate)
            return;
        if (LayerMaskHelper.CompareLayer(other.gameObject.layer, LayerMaskHelper.UnitLayerMask))
        {
            UnitInfo unitInfo = other.GetComponent<UnitInfo>();
            if (unitInfo == null)
                return;
            CheckHit(mOwner, unitInfo.Unit);
        }
    }
}
