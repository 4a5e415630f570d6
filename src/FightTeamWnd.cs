/*
 * Builds the team-battle result screen from the shared per-player ranking list and reports the
 * battle to the server. Awake caches the labels and the row template, and Start runs Init as a
 * coroutine. Init finds the local player's entry, totals kills per team to decide win or loss, and
 * adds one row per player on the local team. It then sends the battle result and fills the reward
 * labels when the reply arrives. The back button leaves any channel before loading the next scene,
 * and OnDisable clears that leave handler.
 */
using System.Collections;

using UnityEngine;

using TNet;

/// <summary>
/// 组队结算界面
/// </summary>
public class FightTeamWnd : BaseWindow
{
    private UILabel mLabelTitle;
    private UILabel mLabelTeamKillCount;
    private UILabel mLabelKillCount;
    private UILabel mLabelGold;
    private UILabel mLabelMoney;
    private UIGrid mGrid;
    private Transform mItemControl;

    private void Awake()
    {
        mLabelTitle = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelTitle");
        mLabelTeamKillCount = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelTeamKillCount");
        mLabelKillCount = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelKillCount");
        mLabelGold = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelGold");
        mLabelMoney = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelGold/LabelMoney");
        mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/Grid");
        // Row template for team members; it is hidden here so only its copies appear in the grid.
        mItemControl = transform.Find("AnchorCenter/Grid/ItemControl");
        UnityTools.SetActive(mItemControl, false);
    }

    private void Start()
    {
        StartCoroutine(Init());
    }

    private void OnDisable()
    {
        // Drops the leave-channel handler that the back button may have set, so it cannot fire
        // after this window is gone.
        TNManager.onLeaveChannel = null;
    }

    /// <summary>
    /// Runs as a coroutine so the grid can be laid out one frame after all rows are added. It stops
    /// without changes when there is no local player or no ranking entry for it.
    /// </summary>
    private IEnumerator Init()
    {
        if (Singleton<UnitManager>.Instance.LocalPlayer == null)
        {
            yield break;
        }

        RankData localRankData = SceneHelper.RankDatas.Find(x =>
            x.ID == Singleton<UnitManager>.Instance.LocalPlayer.TNObject.uid);
        if (localRankData == null)
        {
            yield break;
        }

        // Rank is the 1-based position in the ranking list; an entry at index 2 gives rank 3.
        int localRank = SceneHelper.RankDatas.FindIndex(x => x.ID == localRankData.ID) + 1;

        bool win = false;
        int blueKillCount = 0;
        int redKillCount = 0;
        // Only Blue and Red entries are summed; entries on any other team add to neither total.
        foreach (RankData rankData in SceneHelper.RankDatas)
        {
            switch ((EChannelTeam) rankData.Team)
            {
                case EChannelTeam.Blue:
                    blueKillCount += rankData.KillerCount;
                    break;
                case EChannelTeam.Red:
                    redKillCount += rankData.KillerCount;
                    break;
            }
        }

        // Ties count as a win for both sides: with blue 5 and red 5 kills, either team's player
        // sees a win. If the local team is neither Blue nor Red, win stays false and the team kill
        // label is left as it was.
        switch ((EChannelTeam) localRankData.Team)
        {
                case EChannelTeam.Blue:
                    win = blueKillCount >= redKillCount;
                    mLabelTeamKillCount.text = blueKillCount.ToString();
                    break;
            case EChannelTeam.Red:
                    win = redKillCount >= blueKillCount;
                    mLabelTeamKillCount.text = redKillCount.ToString();
                    break;
        }

        mLabelTitle.text = win ? "[6496FFFF]" + "胜利" + "[-]" : "[FF6969FF]" + "失败" + "[-]";
        mLabelKillCount.text = localRankData.KillerCount.ToString();

        for (int index = 0; index < SceneHelper.RankDatas.Count; ++index)
        {
            RankData rankData = SceneHelper.RankDatas[index];
            // Only players on the local player's team get a row.
            if (rankData.Team != localRankData.Team)
            {
                continue;
            }

            // Entries with no matching unit, or whose unit is not a Player, are skipped because
            // the row needs player data for its model view.
            Unit unit = Singleton<UnitManager>.Instance.UnitInfos.Find(x => x.TNObject.uid == rankData.ID);
            if (unit == null)
            {
                continue;
            }

            Player player = unit as Player;
            if (player == null)
            {
                continue;
            }

            // Each row is made from the hidden template under the grid and must be activated,
            // since the template itself is inactive.
            Transform itemControl = UnityTools.AddChild(mItemControl, mGrid);
            UnityTools.SetActive(itemControl, true);
            UILabel labelName = UnityTools.GetComponent <UILabel> (itemControl, "LabelName");
            UILabel labelKillCount = UnityTools.GetComponent<UILabel>(itemControl, "LabelKillCount");
            ModelViewControl modelViewControl = UnityTools.GetComponent<ModelViewControl>(itemControl, "ModelViewControl");
            
            labelName.text = rankData.Name;
            labelKillCount.text = rankData.KillerCount.ToString();
            modelViewControl.BindPlayerData(player.PlayerData);
        }

        // Reposition runs only after the frame ends, once every row has been added and activated.
        yield return new WaitForEndOfFrame();
        mGrid.Reposition();

        GlobalScript.ShowLoadingStart();
        RequestBattleFinishedCmd request = new RequestBattleFinishedCmd();
        request.level_id = SceneHelper.CurrentScene.ID;
        request.rank = localRank;
        request.is_win = win;
        // With 3 entries, rank 1 sets is_best and rank 3 sets is_worst; with a single entry, both
        // are true.
        request.is_best = localRank == 1;
        request.is_worst = localRank == SceneHelper.RankDatas.Count;
        request.value = localRankData.Fraction;
        request.kill = localRankData.KillerCount;
        // The local kill total grows here, before the reply arrives, so it is added even if the
        // request fails.
        Singleton<PlayerDataManager>.Instance.Data.TotalKill += localRankData.KillerCount;
        request.hero = Singleton<PlayerDataManager>.Instance.Data.SelectHero;
        request.damage = Singleton<UnitManager>.Instance.LocalPlayer.DamageStatistics;
        request.drops = Singleton<UnitManager>.Instance.LocalPlayer.Drops;
        request.up_skills = Singleton<UnitManager>.Instance.LocalPlayer.UpSkillCount;
        request.use_skills = Singleton<UnitManager>.Instance.LocalPlayer.UseSkinSkillCount;
        request.kill_heros = Singleton<UnitManager>.Instance.LocalPlayer.KillerHeroCount;
        request.kills = Singleton<UnitManager>.Instance.LocalPlayer.KilledHeroLevels;
        request.is_master = 0;
        // The loading indicator started above is ended in the reply whatever the outcome. Gold is
        // shown in preference to gems when both are present. If neither is present, the reward
        // labels keep their prefab text. Analytics are sent only on success.
        Request<RewardResult>(request, (error, response) =>
        {
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(error))
            {
                Window<ErrorWnd>.Open().SetMessage(error);
            }
            else
            {
                if (response.moneys != null)
                {
                    if (response.moneys.ContainsKey(EMoneyType.EM_Gold))
                    {
                        mLabelMoney.text = "金币";
                        mLabelGold.text = response.moneys[EMoneyType.EM_Gold].ToString();
                    }
                    else if (response.moneys.ContainsKey(EMoneyType.EM_Gem))
                    {
                        mLabelMoney.text = "钻石";
                        mLabelGold.text = response.moneys[EMoneyType.EM_Gem].ToString();
                    }
                }
                
                GameAnalyticsHelper.OnEvent(request);
            }
        });
    }

    private void OnClickButtonBack(GameObject sender)
    {
        if (TNManager.isInChannel)
        {
            // While the player is in a channel, the scene load waits until the leave callback
            // fires; otherwise it happens at once.
            TNManager.onLeaveChannel = (channelID) =>
            {
                LoadingHelper.LoadScene(3000);
            };
            TNManager.LeaveAllChannels();
        }
        else
        {
            LoadingHelper.LoadScene(3000);
        }
    }
}
