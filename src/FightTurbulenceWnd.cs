/*
 * Shows the brawl-mode result screen: the scene name and the local player's score in two labels.
 * It also reports the battle and shows the returned reward. OnEnable runs before Start, so all
 * channels are left with a no-op handler before Init sends the report with is_master set to 0. The
 * reset button joins a new channel matching the current scene type, and the back button loads the
 * next scene.
 */
using UnityEngine;

using TNet;

/// <summary>
/// 乱斗模式结算界面
/// </summary>
public class FightTurbulenceWnd : BaseWindow
{
    private UILabel mLabelName;
    private UILabel mLabelScore;
    private UILabel mLabelGold;
    private UILabel mLabelMoney;
    private UILabel mLabelFinalScore;

    private void Awake()
    {
        mLabelName = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelName");
        mLabelScore = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelScore");
        mLabelGold = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelGold");
        mLabelMoney = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelMoney");
        mLabelFinalScore = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelFinalScore");
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Leaves all channels as soon as the window appears; the empty callback means completion
    /// triggers nothing.
    /// </summary>
    private void OnEnable()
    {
        TNManager.onLeaveChannel = (channelID) =>
        {
        };
        TNManager.LeaveAllChannels();
    }

    private void OnDisable()
    {
        TNManager.onLeaveChannel = null;
    }

    /// <summary>
    /// Stops early with no labels filled if there is no local player or it has no ranking entry.
    /// </summary>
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

        // 1-based position of the local entry in the ranking list; it is sent as the rank.
        int localRank = SceneHelper.RankDatas.FindIndex(x => x.ID == localRankData.ID) + 1;
        mLabelName.text = SceneHelper.CurrentScene.Name;
        mLabelScore.text = localRankData.Fraction.ToString();
        mLabelFinalScore.text = localRankData.Fraction.ToString();

        GlobalScript.ShowLoadingStart();
        RequestBattleFinishedCmd request = new RequestBattleFinishedCmd();
        request.level_id = SceneHelper.CurrentScene.ID;
        request.rank = localRank;
        // In this mode the win, best and worst flags are always false, whatever the rank.
        request.is_win = false;
        request.is_best = false;
        request.is_worst = false;
        request.value = localRankData.Fraction;
        request.kill = localRankData.KillerCount;
        // The kill total is added locally before the server replies, so it counts even when the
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
        // The loading indicator is closed on every reply. On error, the error window opens. On
        // success, gold is shown if present and otherwise gems; with neither, the labels keep
        // their prefab text. Analytics are then logged.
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
    /// Joins a random channel for online brawl or offline practice depending on the scene type; any
    /// other type leaves the button with no effect.
    /// </summary>
    private void OnClickButtonReset(GameObject sender)
    {
        if (SceneHelper.CurrentScene.Type == (int)ESceneType.OnlineTurbulence)
        {
            NetworkManager.Instance.JoinRandomChannel(EChannelType.OnlineTurbulence);
        }
        else if (SceneHelper.CurrentScene.Type == (int)ESceneType.OfflinePractice)
        {
            NetworkManager.Instance.JoinRandomChannel(EChannelType.OfflinePractice);
        }
    }

    private void OnClickButtonBack(GameObject sender)
    {
        LoadingHelper.LoadScene(3000);
    }
}
