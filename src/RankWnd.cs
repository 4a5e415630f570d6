/*
 * Shows a leaderboard in three categories chosen by tab buttons. Each selection sets the rank
 * type, clears the grid and, one frame later, requests the board from the server. The response
 * callback fills one row per entry, marks the first three with rank sprites, and finds the local
 * account to fill the separate own-rank line. Tab handlers ignore a click on the category already
 * shown and spring the scroll view back after starting the rebuild.
 */
using System.Collections;
using UnityEngine;

using System.Collections.Generic;


public class RankWnd : BaseWindow
{
    private Transform mScrollView;
    private UIGrid mGrid;
    private Transform mItemControl;
    private UILabel mLabelName;
    private UILabel mLabelLocalRank;
    private UILabel mLabelLocalName;
    private UILabel mLabelLocalFraction;

    /// <summary>
    /// Category shown first and requested again on each Init call; only the tab handlers change it.
    /// </summary>
    private RankType mRankType = RankType.RT_Luandou;

    private void Awake()
    {
        mScrollView = transform.Find("AnchorCenter/Scroll View");
        mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/Scroll View/Grid");
        mItemControl = transform.Find("AnchorCenter/Scroll View/Grid/ItemControl");
        mLabelName = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelName");
        mLabelLocalRank = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelLocalRank");
        mLabelLocalName = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelLocalName");
        mLabelLocalFraction = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelLocalFraction");
        UnityTools.SetActive(mItemControl, false);
    }

    private void Start()
    {
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, 3, 0), 8f);
    }

    public void Init()
    {
        StartCoroutine(RebuildList());
    }

    private IEnumerator RebuildList()
    {
        // Sets the score column header: RT_Lixian and RT_Luandou share the same text, while
        // RT_Xianshi gets its own.
        switch(mRankType)
        {
            case RankType.RT_Lixian:
                mLabelName.text = "乱斗大师次数";
                break;
            case RankType.RT_Luandou:
                mLabelName.text = "乱斗大师次数";
                break;
            case RankType.RT_Xianshi:
                mLabelName.text = "MVP次数";
                break;
        }
        
        foreach (var item in mGrid.GetChildList())
        {
            UnityTools.Destroy(item);
        }

        // Waits for the end of the frame after clearing the grid, then sends the request.
        yield return new WaitForEndOfFrame();
        Request<RankItemDataList>(new RequestRankDataListCmd(mRankType, 0), (err, response) =>
        {
            // The loading indicator is ended before the error check, so it closes on failure as
            // well as on success.
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(err))
            {
                Window<ErrorWnd>.Open().SetMessage(err);
                return;
            }

            var localRank = -1;
            var localFraction = 0;
            // A null list leaves the grid empty, and the own-rank line still gets the not-listed
            // text and a score of 0.
            if (response.page_data.List != null)
            {
                for (var i = 0; i < response.page_data.List.Count; i++)
                {
                    var entry = response.page_data.List[i];
                    Transform item = UnityTools.AddChild(mItemControl, mGrid);
                    UnityTools.SetActive(item, true);

                    var labelRank = UnityTools.GetComponent<UILabel>(item, "LabelRank");
                    var labelName = UnityTools.GetComponent<UILabel>(item, "LabelName");
                    var labelFraction = UnityTools.GetComponent<UILabel>(item, "LabelFraction");
                    var spriteRankI = UnityTools.GetComponent<UISprite>(item, "SpriteRankI");
                    var spriteRankII = UnityTools.GetComponent<UISprite>(item, "SpriteRankII");
                    var spriteRankIII = UnityTools.GetComponent<UISprite>(item, "SpriteRankIII");

                    // Rows are ranked by their order in the response. Indexes 0, 1 and 2 show the
                    // first, second or third rank sprite with an empty number; from index 3 on,
                    // the label shows i + 1, so the fourth entry reads 4.
                    if (i < 3)
                    {
                        labelRank.text = string.Empty;
                        UnityTools.SetActive(spriteRankI, i == 0);
                        UnityTools.SetActive(spriteRankII, i == 1);
                        UnityTools.SetActive(spriteRankIII, i == 2);
                    }
                    else
                    {
                        labelRank.text = (i + 1).ToString();
                        UnityTools.SetActive(spriteRankI, false);
                        UnityTools.SetActive(spriteRankII, false);
                        UnityTools.SetActive(spriteRankIII, false);
                    }

                    labelName.text = string.Format("(ID:{0}){1}", entry.key, entry.name);
                    labelFraction.text = entry.value.ToString();
                    // An entry whose key equals the local account id sets the own rank and score;
                    // if several entries match, the last one wins.
                    if (entry.key == Singleton<PlayerDataManager>.Instance.Data.Accid)
                    {
                        localRank = i + 1;
                        localFraction = entry.value;
                    }
                }
            }

            // localRank stays -1 when no entry matched, which shows the not-listed text.
            mLabelLocalRank.text = localRank < 0 ? "未上榜" : localRank.ToString();
            mLabelLocalName.text = string.Format("(ID:{0}){1}", Singleton<PlayerDataManager>.Instance.Data.Accid,
                Singleton<PlayerDataManager>.Instance.Data.Name);
            mLabelLocalFraction.text = localFraction.ToString();

            mGrid.Reposition();
        });
    }



    private void OnClickButtonOfflinePractice(GameObject sender)
    {
        // Clicking the tab already shown does nothing, so no repeat request is sent.
        if (mRankType == RankType.RT_Lixian)
        {
            return;
        }

        mRankType = RankType.RT_Lixian;
        Init();
        // Springs the scroll view to the local position (0, 3, 0) at strength 8 while the new list
        // loads.
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, 3, 0), 8f);
    }

    private void OnClickButtonOnlineTurbulence(GameObject sender)
    {
        if (mRankType == RankType.RT_Luandou)
        {
            return;
        }

        mRankType = RankType.RT_Luandou;
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, 3, 0), 8f);
    }

    private void OnClickButtonOnlineTimeLimit(GameObject sender)
    {
        if (mRankType == RankType.RT_Xianshi)
        {
            return;
        }

        mRankType = RankType.RT_Xianshi;
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, 3, 0), 8f);
    }

    private void OnClickButtonClose(GameObject sender)
    {
        Window<RankWnd>.Close();
    }
}
