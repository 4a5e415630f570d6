using UnityEngine;

/// <summary>
/// 模型预览: the hero a player has selected, wearing the equipped items, shown inside a UI cell.
/// </summary>
public class ModelViewControl : MonoBehaviour
{
    /// <summary>
    /// 预览模型
    /// </summary>
    private Transform mModel;

    /// <summary>
    /// 绑定玩家数据, replacing the model shown before.
    /// </summary>
    public void BindPlayerData(PlayerData playerData)
    {
        UnBind();

        UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(playerData.SelectHero);
        if (unitBase == null)
        {
            Debug.LogErrorFormat("ModelViewControl: 找不到表格数据UnitBase[{0}]", playerData.SelectHero);
            return;
        }

        // Only the unit's model (the object of its Animator) is shown: a copy of the whole unit would join the level,
        // the unit list and the HUD.
        Animator model = Resources.Load<GameObject>(unitBase.Prefab).GetComponentInChildren<Animator>();
        if (model == null)
        {
            return;
        }
        mModel = UnityTools.AddChild(model, this);
        UnityTools.SetLayer(mModel, gameObject.layer);

        // Data read from another player's channel data has not run Init, so the item rows are
        // looked up here, as Player.PlayerData does.
        playerData.Init();
        EquipSlot[] equipSlots = mModel.GetComponentsInChildren<EquipSlot>(true);
        foreach (Item item in playerData.Packages.BackPack.FindEquipItems())
        {
            if (string.IsNullOrEmpty(item.ItemBase.Model))
            {
                continue;
            }

            // An item goes to the slot of its subtype, or to the model root when there is none.
            Transform parent = mModel;
            foreach (EquipSlot equipSlot in equipSlots)
            {
                if (equipSlot.SubType == item.ItemBase.SubType)
                {
                    parent = equipSlot.transform;
                    break;
                }
            }

            Transform equip = UnityTools.AddChild(item.ItemBase.Model, parent);
            if (equip != null)
            {
                UnityTools.SetLayer(equip, gameObject.layer);
            }
        }
    }

    /// <summary>
    /// 解除绑定: the model is destroyed.
    /// </summary>
    public void UnBind()
    {
        if (mModel != null)
        {
            UnityTools.Destroy(mModel);
            mModel = null;
        }
    }
}
