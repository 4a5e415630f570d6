/*
 * Networked free-for-all battle that opens the fight window on loading and spawns the selected
 * hero. Every remote unit is an enemy. The local player's death ends the match at once, and a
 * second later a result window is chosen by the local player's level.
 */
using DG.Tweening;
using UnityEngine;

public class OnlineTurbulenceLevel : GameLevel
{
    public static OnlineTurbulenceLevel Instance { get; private set; }

    public override void OnLoadingFinished()
    {
        // 打开战斗界面
        Window<FightMainWnd>.Open();

        // The hero spawn waits inside the coroutine until the channel join ends.
        StartCoroutine(InstantiateOnlinePlayer());

        base.OnLoadingFinished();
    }

    public override void OnAwake()
    {
        Instance = this;
        base.OnAwake();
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
            // Level 20 or higher opens the master result window; otherwise, or with no local
            // player, the regular one opens.
            if (Singleton<UnitManager>.Instance.LocalPlayer != null && Singleton<UnitManager>.Instance.LocalPlayer.Level >= 20)
            {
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
                // This mode has no revive window; dying is a loss.
                OnLose();
                break;
            case EUnitType.OTHER_PLAYER:
                break;
        }
    }

    public override void AddPlayer(Unit unit)
    {
        base.AddPlayer(unit);

        if (!unit.IsMine)
        {
            unit.SetCamp(EUnitCamp.ENEMY);
        }
    }
}
