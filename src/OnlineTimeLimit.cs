/*
 * Networked timed battle that opens the fight window on loading and spawns the selected hero.
 * Every remote unit is an enemy, and the local player's death opens the revive window. A loss
 * closes the fight windows and shows the time-limit result window a second later.
 */
using DG.Tweening;
using UnityEngine;

public class OnlineTimeLimit : GameLevel
{
    public static OnlineTimeLimit Instance { get; private set; }

    public override void OnLoadingFinished()
    {
        // 打开战斗界面
        Window<FightMainWnd>.Open();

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
            Window<FightTimeLimit>.Open();
        });

        base.OnLose();
    }

    public override void OnDead(Unit unit)
    {
        switch (unit.UnitType)
        {
            case EUnitType.LOCAL_PLAYER:
                // Death here doesn't end the match; only OnLose shows the result.
                Window<FightReviveWnd>.Open();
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
            // There is no team check: every unit not owned locally is an enemy.
            unit.SetCamp(EUnitCamp.ENEMY);
        }
    }
}
