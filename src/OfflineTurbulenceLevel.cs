/*
 * Offline battle where the selected hero fights AI opponents, which start spawning once loading
 * ends. Every unit not owned locally is made an enemy, and other players revive after two seconds.
 * The local player's death ends the match with a result window.
 */
using DG.Tweening;
using UnityEngine;

public class OfflineTurbulenceLevel : GameLevel
{
    public static OfflineTurbulenceLevel Instance { get; private set; }

    public override void OnAwake()
    {
        Instance = this;
        base.OnAwake();
    }

    public override void OnLoadingFinished()
    {
        // 打开战斗界面
        Window<FightMainWnd>.Open();

        InstantiateOfflinePlayer(Singleton<PlayerDataManager>.Instance.Data.SelectHero, false);
        StartCoroutine(InstantiateAIPlayer());

        base.OnLoadingFinished();
    }

    public override void OnExit()
    {
        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Close();
        }

        base.OnExit();
    }

    public override void OnWin()
    {
        base.OnWin();
    }

    public override void OnLose()
    {
        // Stops InstantiateAIPlayer, so no more AI spawn after the loss.
        StopAllCoroutines();

        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Close();
        }

        if (Window<FightRandomSkillWnd>.Exist)
        {
            Window<FightRandomSkillWnd>.Close();
        }

        DOVirtual.DelayedCall(1, () =>
        {
            // 结算面板
            if (Singleton<UnitManager>.Instance.LocalPlayer != null && Singleton<UnitManager>.Instance.LocalPlayer.Level >= 20)
            {
                // Reached at level 20 or higher; level 19, or no local player, opens the regular
                // window instead.
                Window<FightTurbulenceMasterWnd>.Open();
            }
            else
            {
                Window<FightTurbulenceWnd>.Open();
            }
        });
        base.OnLose();
    }

    public override void OnDead(Unit unit)
    {
        switch (unit.UnitType)
        {
            case EUnitType.LOCAL_PLAYER:
                // There is no revive here: the local player's death is at once a loss.
                OnLose();
                break;
            case EUnitType.OTHER_PLAYER:
                DOVirtual.DelayedCall(2, () =>
                {
                    unit.OnRevive();
                });
                break;
        }
    }

    public override void AddPlayer(Unit unit)
    {
        base.AddPlayer(unit);

        if (!unit.IsMine)
        {
            // Every unit not owned locally joins the enemy camp.
            unit.SetCamp(EUnitCamp.ENEMY);
        }
    }
}
