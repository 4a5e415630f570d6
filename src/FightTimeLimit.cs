/*
 * Shows the time-limited battle result: the player at the top of the ranking list and the local
 * player's own rank and kills. It then sends the battle result to the server and shows the reward
 * it returns. Init runs once from Start and stops when there is no local player or ranking entry.
 * Both buttons leave any channel first and then act in the leave callback: one rejoins a random
 * time-limit channel and the other loads the next scene. OnDisable clears that callback.
 */
using UnityEngine;

using TNet;

/// <summary>
/// 限时对抗结算界面
/// </summary>
public class FightTimeLimit : BaseWindow
{
    private UILabel mLabelMvpName;
    private UILabel mLabelMvpRank;
    private UILabel mLabelMvpKillCount;
    private UILabel mLabelRank;
    private UILabel mLabelKillCount;
    private UILabel mLabelGold;
    private UILabel mLabelMoney;

    private void Awake()
    {
        mLabelMvpName = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelMvpName");
        mLabelMvpRank = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelMvpRank");
        mLabelMvpKillCount = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelMvpKillCount");
        mLabelRank = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelRank");
        mLabelKillCount = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelKillCount");
        mLabelGold = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelGold");
        mLabelMoney = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelMoney");
    }

    private void Start()
    {
        Init();
    }

    private void OnDisable()
    {
        // Clears the deferred action set by either button so it does not run after this window is
        // disabled.
        TNManager.onLeaveChannel = null;
    }

    private void Init()
    {
        if (Singleton<UnitManager>.Instance.LocalPlayer == null)
        {
            return;
        }

        RankData localRankData = SceneHelper.RankDatas.Find(x =>
            x.ID == Singleton<UnitManager>.Instance.LocalPlayer.TNObject.uid);
        if (localRankData == null)
        {
            return;
        }

        // Rank is the list position plus one, so an entry at index 0 is rank 1.
        int localRank = SceneHelper.RankDatas.FindIndex(x => x.ID == localRankData.ID) + 1;
        // The first list entry is shown as MVP with a fixed rank of 1. Indexing [0] cannot fail
        // here because the local entry was just found in the same list.
        RankData mvp = SceneHelper.RankDatas[0];
        mLabelMvpName.text = mvp.Name;
        mLabelMvpRank.text = "1";
        mLabelMvpKillCount.text = mvp.KillerCount.ToString();
        mLabelRank.text = localRank.ToString();
        mLabelKillCount.text = localRankData.KillerCount.ToString();

        GlobalScript.ShowLoadingStart();
        RequestBattleFinishedCmd request = new RequestBattleFinishedCmd();
        request.level_id = SceneHelper.CurrentScene.ID;
        request.rank = localRank;
        // This mode always reports is_win as false; is_best and is_worst come only from list
        // position.
        request.is_win = false;
        request.is_best = localRank == 1;
        request.is_worst = localRank == SceneHelper.RankDatas.Count;
        request.value = localRankData.Fraction;
        request.kill = localRankData.KillerCount;
        // The kill total is raised locally before the server replies, so it is added even when the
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
        // The reply always ends the loading indicator. On error, it opens the error window. On
        // success, it shows gold if present and otherwise gems, then logs analytics. If moneys is
        // null, or holds neither currency, the labels are left unchanged.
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

    /// <summary>
    /// Starts another random time-limit match. When still in a channel, the join waits for the
    /// leave callback so it happens only after leaving.
    /// </summary>
    private void OnClickButtonReset(GameObject sender)
    {
        if (TNManager.isInChannel)
        {
            TNManager.onLeaveChannel = (channelID) =>
            {
                NetworkManager.Instance.JoinRandomChannel(EChannelType.OnlineTimeLimit);
            };
            TNManager.LeaveAllChannels();
        }
        else
        {
            NetworkManager.Instance.JoinRandomChannel(EChannelType.OnlineTimeLimit);
        }
    }

    /// <summary>
    /// Loads the next scene, after leaving all channels if the player is still in one.
    /// </summary>
    private void OnClickButtonBack(GameObject sender)
    {
        if (TNManager.isInChannel)
        {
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
