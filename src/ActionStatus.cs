/*
 * Tracks how far one unit's animator has played on each layer and, on every Update, fires the
 * action events and attack definitions whose trigger times fall in the stretch of normalized time
 * covered since the previous frame. The constructor loads the unit's action info and selects an
 * action group. Update compares each layer's stored state with the current one and turns loops,
 * clip ends and state switches into [start, end) windows. CollectEvents matches those windows
 * against the group's data and dispatches to TriggerEvent for effects, sounds and after images, or
 * to CreateHitDefine for pooled hit definitions gated by skill level.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using Vector3 = UnityEngine.Vector3;

public class ActionStatus
{
    private Unit mOwner;
    private Data.UnitActionInfo mUnitActionInfo;
    private Data.ActionGroup mActionGroup;

    private bool mIsGod;
    private bool mCanMove = true;
    private bool mCanRotate = true;
    private bool mCanHurt = true;
    private bool mCanAttack = true;

    /// <summary>
    /// Last seen animator state per layer index; a layer seen for the first time is seeded with a
    /// zeroed struct, so its first frame normally takes the state-changed branch.
    /// </summary>
    private Dictionary<int, AnimatorStateInfo> mLastStates = new Dictionary<int, AnimatorStateInfo>();

    public ActionStatus(Unit owner)
    {
        mOwner = owner;

        // A positive ActionID wins; otherwise UnitID doubles as the action id, so ActionID 0 with
        // UnitID 1001 looks up 1001.
        int actionID = mOwner.ActionID > 0 ? mOwner.ActionID : mOwner.UnitID;
        mUnitActionInfo = Singleton<ActionManager>.Instance.GetUnitActionInfo(actionID);
        // If the group cannot be found, mActionGroup stays null and Update returns at once, so no
        // events ever fire for this unit.
        ChangeActionGroup(mOwner.ActionGroup);
    }

    public Data.ActionGroup ActionGroup
    {
        get { return mActionGroup; }
    }

    public bool CanMove
    {
        get { return mCanMove; }
        set { mCanMove = value; }
    }

    public bool CanRotate
    {
        get { return mCanRotate; }
        set { mCanRotate = value; }
    }

    public bool CanHurt
    {
        get { return mCanHurt; }
    }

    public bool CanAttack
    {
        get { return mCanAttack; }
    }

    public bool IsGod
    {
        get { return mIsGod; }
        set { mIsGod = value; }
    }

    /// <summary>
    /// Returns false and keeps the previous group when no action info was loaded or idx is not in
    /// it.
    /// </summary>
    public bool ChangeActionGroup(int idx)
    {
        Data.ActionGroup actionGroup = mUnitActionInfo != null ? mUnitActionInfo.GetActionGroup(idx) : null;
        if (actionGroup == null)
        {
            Debug.LogErrorFormat("ActionStatus: 找不到动作组数据 单位ID[{0}] 动作组ID[{1}]", mOwner.UnitID, idx);
            return false;
        }

        mActionGroup = actionGroup;
        return true;
    }

    public void Update(float deltaTime)
    {
        // Without action info or an action group nothing is ever collected.
        if (mUnitActionInfo == null || mActionGroup == null)
        {
            return;
        }

        int layers = mOwner.Animator.layerCount;
        for (int layer = 0; layer < layers; ++layer)
        {
            if (!mLastStates.ContainsKey(layer))
            {
                mLastStates[layer] = new AnimatorStateInfo();
            }

            AnimatorStateInfo state = mOwner.Animator.GetCurrentAnimatorStateInfo(layer);

            // The integer part counts finished cycles and the fraction is the position inside the
            // current cycle, so 2.35 splits into 2 and 0.35.
            int integralLast = (int)mLastStates[layer].normalizedTime;
            int integralCurrent = (int)state.normalizedTime;
            float decimalLast = mLastStates[layer].normalizedTime - integralLast;
            float decimalCurrent = state.normalizedTime - integralCurrent;

            if (mLastStates[layer].fullPathHash == state.fullPathHash)
            {
                if (state.loop)
                {
                    // Still in the same cycle, so only the part between the last and the current
                    // fraction is scanned.
                    if (integralLast == integralCurrent)
                    {
                        CollectEvents(state.shortNameHash, decimalLast, decimalCurrent);
                    }
                    else
                    {
                        // The clip wrapped: the old cycle is finished up to just above 1 so a
                        // trigger at exactly 100 still passes the strict end test, then the new
                        // cycle is scanned from 0.
                        CollectEvents(state.shortNameHash, decimalLast, 1.00001f);
                        CollectEvents(state.shortNameHash, 0.0f, decimalCurrent);
                    }
                }
                else
                {
                    // A non-looping state's normalizedTime keeps growing past 1 while it holds its
                    // last frame; clamping keeps the window inside 0..1.
                    float clampedLast = Mathf.Clamp01(mLastStates[layer].normalizedTime);
                    float clampedCurrent = Mathf.Clamp01(state.normalizedTime);

                    if (integralLast == 0 && integralCurrent == 0)
                    {
                        if (clampedLast != clampedCurrent)
                        {
                            CollectEvents(state.shortNameHash, clampedLast, clampedCurrent);
                        }
                    }
                    else if (integralLast == 0 && integralCurrent > 0)
                    {
                        CollectEvents(mLastStates[layer].shortNameHash, clampedLast, 1.00001f);
                    }
                }
            }
            else
            {
                // State changed: the new state fires from 0; a non-looping old state that had not
                // reached its end also gets the rest of its window.
                CollectEvents(state.shortNameHash, 0.0f, decimalCurrent);
                if (!mLastStates[layer].loop && integralLast == 0)
                {
                    CollectEvents(mLastStates[layer].shortNameHash, decimalLast, 1.00001f);
                }
            }

            // Stored for the next frame's comparison; each layer compares only against its own
            // entry.
            mLastStates[layer] = state;
        }
    }

    #region Actions

    /// <summary>
    /// Scans the action named by nameHash for events and attack definitions whose trigger falls in
    /// [start, end). Windows never end above 1.00001, so triggers past the end never fire.
    /// </summary>
    private void CollectEvents(int nameHash, float normalizedTimeStart, float normalizedTimeEnd)
    {
        Data.Action actionInfo = mActionGroup.GetAction(nameHash);
        if (actionInfo == null)
        {
            return;
        }

        for (int i = 0; i < actionInfo.Events.Count; ++i)
        {
            Data.Event actionEvent = actionInfo.Events[i];
            // TriggerTime is a percentage of the clip, so 50 becomes 0.5.
            float triggerNormalizedTime = actionEvent.TriggerTime * 0.01f;
            if (triggerNormalizedTime >= normalizedTimeStart && triggerNormalizedTime < normalizedTimeEnd)
            {
                TriggerEvent(actionEvent);
            }
        }

        for (int i = 0; i < actionInfo.AttackDefs.Count; ++i)
        {
            Data.AttackDef attackDef = actionInfo.AttackDefs[i];
            float triggerNormalizedTime = attackDef.TriggerTime * 0.01f;
            if (triggerNormalizedTime >= normalizedTimeStart && triggerNormalizedTime < normalizedTimeEnd)
            {
                CreateHitDefine(attackDef, 0);
            }

            // With the LianShe skill, each PuGong attack gets one extra hit per skill level, each
            // 0.3 later than the previous one. For TriggerTime 20 at level 2, the extra hits land
            // at 0.5 and 0.8, with coefficients BurstCoefficient[0] and [1]. At level 3 the third
            // hit would land at 1.1 and never fires.
            if (mOwner.ContainsSkill(ESkillType.LianShe) && attackDef.SkillBaseID == (int)ESkillType.PuGong)
            {
                SkillItem skillInfo = mOwner.SkillPackage.Items[(int)ESkillType.LianShe];
                for (int level = 0; level < skillInfo.Level; ++level)
                {
                    triggerNormalizedTime += 0.3f;
                    if (triggerNormalizedTime >= normalizedTimeStart && triggerNormalizedTime < normalizedTimeEnd)
                    {
                        CreateHitDefine(attackDef, Singleton<MixBaseManager>.Instance.GetAllItem()[0].BurstCoefficient[level]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a pooled hit definition and initialises it from hitData. If the owner has the skill,
    /// the definition's level must equal the owned level. If not, only definitions with a negative
    /// level go through. The return value is always true.
    /// </summary>
    public bool CreateHitDefine(Data.AttackDef hitData, int burstCoefficient)
    {
        if (mOwner.ContainsSkill(hitData.SkillBaseID))
        {
            if (hitData.SkillLevel == mOwner.SkillPackage.Items[hitData.SkillBaseID].Level)
            {
                HitDefinition hit = HitDefinitionPoolManager.Instance.Spawn();
                hit.Init(hitData, mOwner, burstCoefficient, true);
            }
        }
        else if (hitData.SkillLevel < 0)
        {
            HitDefinition hit = HitDefinitionPoolManager.Instance.Spawn();
            hit.Init(hitData, mOwner, burstCoefficient, true);
        }

        return true;
    }

    #endregion

    #region Events

    /// <summary>
    /// Casts EventDetailData to the type that matches EventType; any other event type is ignored.
    /// Always returns true.
    /// </summary>
    private bool TriggerEvent(Data.Event actionEvent)
    {
        switch (actionEvent.EventType)
        {
            case Data.EEvent.PlayEffect:
                PlayEffect((Data.EventPlayEffect)actionEvent.EventDetailData);
                break;
            case Data.EEvent.PlaySound:
                PlaySound((Data.EventPlaySound)actionEvent.EventDetailData);
                break;
            case Data.EEvent.SetDirection:
                SetDirection((Data.EventSetDirection)actionEvent.EventDetailData);
                break;
        }

        return true;
    }

    private void PlayEffect(Data.EventPlayEffect data)
    {
        int random = UnityEngine.Random.Range(0, 100);
        // Range gives 0..99. The effect plays only when the roll is below Chance, so Chance 30
        // plays on rolls 0..29.
        if (random >= data.Chance)
        {
            return;
        }

        if (string.IsNullOrEmpty(data.EffectName))
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        Transform parent = null;
        // PARENT and BONE_PARENT only copy position and rotation, while SUB and BONE_SUB also
        // parent the effect so it follows the owner or bone. A bone path that is not found leaves
        // the origin, identity rotation and no parent.
        switch (data.BindMode)
        {
            case Data.EEffectBindMode.PARENT:
                pos = mOwner.Transform.position;
                rotation = mOwner.Transform.rotation;
                break;
            case Data.EEffectBindMode.SUB:
                parent = mOwner.Transform;
                pos = mOwner.Transform.position;
                rotation = mOwner.Transform.rotation;
                break;
            case Data.EEffectBindMode.BONE_PARENT:
                Transform boneParent = mOwner.Transform.Find(data.BonePath);
                if (boneParent != null)
                {
                    pos = boneParent.position;
                    rotation = boneParent.rotation;
                }
                break;
            case Data.EEffectBindMode.BONE_SUB:
                Transform boneSub = mOwner.Transform.Find(data.BonePath);
                if (boneSub != null)
                {
                    parent = boneSub;
                    pos = boneSub.position;
                    rotation = boneSub.rotation;
                }
                break;
        }

        Vector3 offset = data.Offset.UnityVector3;
        if (offset != Vector3.zero)
        {
            // The offset is in the local frame of the chosen rotation, so (0,0,1) is one unit
            // ahead of the owner or bone.
            pos += (rotation * offset);
        }

        Transform t = PoolPrefabHelper.SpawnPrefab(data.EffectName, pos, rotation, parent);
        if (t == null)
        {
            return;
        }

        // EffectTime is scaled by 0.001, so 1500 becomes a 1.5 despawn delay.
        PoolPrefabHelper.DespawnPrefab(t, data.EffectTime * 0.001f);
    }

    private void PlaySound(Data.EventPlaySound data)
    {
        if (data.SoundList == null || data.SoundList.Count == 0)
        {
            return;
        }

        // A single sound plays without a roll, whatever its Probability.
        if (data.SoundList.Count == 1)
        {
            mOwner.PlayAudio(data.SoundList[0].SoundName);
            return;
        }

        // Weighted pick: probabilities are subtracted from a 0..99 roll until it goes negative.
        // With weights 30 and 70 and a roll of 45, 45-30=15 and then 15-70 is negative, so the
        // second sound plays. If the weights sum below 100, high rolls play nothing.
        int random = UnityEngine.Random.Range(0, 100);
        for (int i = 0; i < data.SoundList.Count; ++i)
        {
            Data.EventSoundData soundData = data.SoundList[i];
            random -= soundData.Probability;
            if (random < 0) {
                mOwner.PlayAudio(soundData.SoundName);
                break;
            }
        }
    }

    /// <summary>
    /// Creates an after image at the owner's transform. If the owner has the skill, its level must
    /// match; if not, the event runs only when SkillLevel is 0 or less.
    /// </summary>
    private void SetDirection(Data.EventSetDirection data)
    {
        if (mOwner.ContainsSkill(data.SkillBaseID))
        {
            if (data.SkillLevel != mOwner.SkillPackage.Items[data.SkillBaseID].Level)
            {
                return;
            }
        }
        else if (data.SkillLevel > 0)
        {
            return;
        }

        AfterImageEffectsManager.Instance.CreateAfterImage(mOwner.Transform);
    }

    #endregion
}
