using UnityEngine;

/// <summary>
/// 宠物: brought by a pet skill (its UnitID is the skill ID). It sits on a slot under the owner's
/// "Pet" child, fights for the owner's camp and is never hit by its owner. Its attributes are its own
/// PlayerAttrib row (UnitID, Level) with its buffs applied.
/// </summary>
public class Pet : Unit
{
    /// <summary>
    /// 属性
    /// </summary>
    private PlayerAttrib mAttrib = new PlayerAttrib();

    public Pet(UnitInfo unitInfo)
        : base(unitInfo)
    {

    }

    public override void Init()
    {
        base.Init();

        UpdateAttributes();
    }

    /// <summary>
    /// 绑定主人: the pet follows the slot and takes the owner's camp.
    /// </summary>
    public void Bind(Unit owner, Transform slot)
    {
        ParentOwner = owner;
        mTransform.SetParent(slot);
        mTransform.localPosition = Vector3.zero;
        mTransform.localRotation = Quaternion.identity;
        UpdateScale();
        SetCamp(owner.UnitCamp);
    }

    public override void UpdateAttributes()
    {
        PlayerAttrib tempPlayerAttrib = Singleton<PlayerAttribManager>.Instance.GetItem(UnitID, Level);
        if (tempPlayerAttrib != null)
        {
            mAttrib = tempPlayerAttrib;
        }
        else
        {
            Debug.LogErrorFormat("Pet: 找不到表格数据PlayerAttrib ID[{0}] Level[{1}]", UnitID, Level);
        }

        base.UpdateAttributes();
    }

    public override int GetAttrib(EPA idx)
    {
        int tempValue = 0;

        switch (idx)
        {
            case EPA.HP_CURRENT:
            case EPA.HP_MAX:
                tempValue = mAttrib.HPMax;
                break;
            case EPA.DAMAGE:
                tempValue = mAttrib.Damage;
                break;
            case EPA.DAMAGE_REDUCTION:
                tempValue = mAttrib.DamageReduction;
                break;
            case EPA.DAMAGE_RELIEF:
                tempValue = mAttrib.DamageRelief;
                break;
            case EPA.CRITICAL:
                tempValue = mAttrib.Critical;
                break;
            case EPA.CRITICAL_DAMAGE:
                tempValue = mAttrib.CriticalDamage;
                break;
            case EPA.REVERT_EXP:
                tempValue = mAttrib.RevertExp;
                break;
            case EPA.REVERT_HP:
                tempValue = mAttrib.RevertHP;
                break;
            case EPA.RANGE_BONUS:
                tempValue = mAttrib.RangeBonus;
                break;
            case EPA.FIRE_RATE:
                tempValue = mAttrib.FireRate;
                break;
            case EPA.MOVE_SPEED:
                tempValue = mAttrib.MoveSpeed;
                break;
            case EPA.ROTATION_SPEED:
                tempValue = mAttrib.RotationSpeed;
                break;
            case EPA.VAMPIRE:
                tempValue = mAttrib.Vampire;
                break;
            case EPA.SCALE:
                tempValue = mAttrib.Scale;
                break;
            case EPA.INJURY_REBOUND:
                tempValue = mAttrib.InjuryRebound;
                break;
            case EPA.ATTACK_SPEED:
                tempValue = mAttrib.AttackSpeed;
                break;
            case EPA.MAGNET_SCALE:
                tempValue = mAttrib.MagnetScale;
                break;
        }

        // A pet is never hurt (Unit.AddHP does nothing), so its current HP is its maximum.
        return mBuffManager.Apply(idx == EPA.HP_CURRENT ? EPA.HP_MAX : idx, tempValue);
    }
}
