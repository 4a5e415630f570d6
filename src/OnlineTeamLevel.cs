/*
 * Networked team battle that opens the fight window on loading and spawns the selected hero once
 * the channel join ends. OnStart copies the account, channel and team ids into NetworkManager.
 * Remote units join the team or enemy camp by comparing ChannelTeam player data.
 */
using DG.Tweening;
using UnityEngine;

public class OnlineTeamLevel : GameLevel
{
    public static OnlineTeamLevel Instance { get; private set; }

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

    public override void OnStart()
    {
        NetworkManager.Instance.UserID = (int)Singleton<PlayerDataManager>.Instance.Data.Accid;
        NetworkManager.Instance.ChannelID = TNet.TNManager.lastChannelID;
        // The team comes from the local player's ChannelTeam data, the same key that AddPlayer
        // compares.
        NetworkManager.Instance.ChannelTeam = TNet.TNManager.player.Get<int>("ChannelTeam");

        base.OnStart();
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
            Window<FightTeamWnd>.Open();
        });

        base.OnLose();
    }

    public override void OnDead(Unit unit)
    {
        switch (unit.UnitType)
        {
            case EUnitType.LOCAL_PLAYER:
                // Death opens the revive window instead of ending the match; a loss comes only
                // through OnLose.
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
            int myTeam = TNet.TNManager.GetPlayerData<int>("ChannelTeam");
            int team = unit.TNObject.owner.Get<int>("ChannelTeam");
            // The same team value means an ally: mine 2 and theirs 2 gives TEAM, while theirs 1
            // gives ENEMY.
            unit.SetCamp(myTeam == team ? EUnitCamp.TEAM : EUnitCamp.ENEMY);
        }
    }
}
