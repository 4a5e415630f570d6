using UnityEngine;

/// <summary>
/// 地图拾取物 (layer "RandomBuff"): gives experience, HP or a buff to the player that collects it,
/// counts it in the player's drops, and goes away.
/// </summary>
public class RandomItemBase : MonoBehaviour
{
    /// <summary>
    /// 类型
    /// </summary>
    public ERandomItemType ItemType = ERandomItemType.Exp;
    /// <summary>
    /// Buff ID (ERandomItemType.Buff)
    /// </summary>
    public int BuffID;

    private bool mUsed;

    /// <summary>
    /// Exp and HP are MixBase.RandomExp / RandomHP, raised by the unit's REVERT_EXP / REVERT_HP per
    /// mille.
    /// </summary>
    public void OnTrigger(Unit unit)
    {
        if (mUsed || unit == null || unit.Dead)
            return;
        mUsed = true;

        MixBase mixBase = Singleton<MixBaseManager>.Instance.GetAllItem()[0];
        switch (ItemType)
        {
            case ERandomItemType.Exp:
                unit.AddExp(mixBase.RandomExp + mixBase.RandomExp * unit.GetAttrib(EPA.REVERT_EXP) / 1000);
                break;
            case ERandomItemType.HP:
                unit.AddHP(mixBase.RandomHP + mixBase.RandomHP * unit.GetAttrib(EPA.REVERT_HP) / 1000);
                break;
            case ERandomItemType.Buff:
                unit.AddBuff(BuffID);
                break;
        }
        unit.AddItem(ItemType);

        UnityTools.Destroy(gameObject);
    }
}
