/*
 * Drives the in-fight HUD. Awake caches widgets by child path. Start begins a once-per-second
 * UpdateLevelTime tick and picks the gesture side from a stored setting, while Update runs every
 * frame to place up to five arrows toward far enemies. Each tick rebuilds the rank panel for
 * whichever level-mode singleton exists, syncs buff icons with the local player's buff list,
 * refreshes ping and player count, and counts down the scene time limit, calling OnLose when it
 * runs out. The skill button's cooldown lives in mSpriteSkinCD.fillAmount: a tween drains it and
 * clicks are refused while it is above zero.
 */
using System.Collections.Generic;
using System;

using DG.Tweening;
using TNManager = TNet.TNManager;
using UnityEngine;

public class FightMainWnd : BaseWindow
{
    private UILabel mLabelTime;
    private UILabel mLabelTimeEnd;
    private UILabel mLabelPing;
    private UILabel mLabelPlayerCount;
    private UILabel mLabelLevel;
    private UILabel mLabelExp;
    private UISprite mSpritePingIcon;
    private UISlider mSliderExp;
    private Transform mTip;
    private Transform mButtonSkill;
    private Transform mButtonQuit;
    private UISprite mSpriteSkinIcon;
    private UISprite mSpriteSkinCD;
    private Transform mRankTurbulence;
    private Transform mRankTeam;
    private Transform mRankTimeLimit;
    private UIGrid mBuffGrid;
    private Transform mBuffControl;
    private ItemBase mSkillItemBase;
    private Transform mGestureLeft;
    private Transform mGestureRight;
    private UIPanel mPanel;
    private UIRoot mUIRoot;
    private Transform mArrow;

    /// <summary>
    /// Matches a rank entry to the local player by comparing its ID with the local player's
    /// TNObject uid; it reads LocalPlayer without a null check, so every caller tests LocalPlayer
    /// first.
    /// </summary>
    private static Predicate<RankData> IsLocalPlayerRank
        = x => x.ID == Singleton<UnitManager>.Instance.LocalPlayer.TNObject.uid;

    /// <summary>
    /// Arrow pool for UpdateArrow; Awake puts the scene's arrow at index 0 and clones are appended
    /// after it, so index 0 is the instance every clone copies.
    /// </summary>
    List<Transform> arrowList = new List<Transform> ();

    public void SetPlayerExp (int level, int curExp, int maxExp)
    {
        mLabelLevel.text = string.Format ("Lv.{0}", level);
        mLabelExp.text = string.Format ("{0}/{1}", curExp, maxExp);
        // The float cast keeps the ratio from truncating to 0 in integer division, e.g. 30 of 120
        // gives 0.25.
        mSliderExp.value = (float)curExp / maxExp;
    }

    /// <summary>
    /// 设置排行榜数据.
    /// </summary>
    public void SetRankData ()
    {
        // RankDatas is refreshed before any panel reads it; the branches below treat list order as
        // rank order and show list index + 1 as the rank.
        SceneHelper.SetRankData ();
        // The mode is chosen by which level singleton exists, tested in this order: turbulence
        // (online or offline), then time limit, then team; only that mode's rank panel stays
        // active, and with none of them the panels keep their previous state.
        if (OnlineTurbulenceLevel.Instance != null || OfflineTurbulenceLevel.Instance != null) {
            UnityTools.SetActive (mRankTurbulence, true);
            UnityTools.SetActive (mRankTeam, false);
            UnityTools.SetActive (mRankTimeLimit, false);

            Transform otherRank = mRankTurbulence.Find ("OtherRank");
            UILabel playerRankLabel = UnityTools.GetComponent<UILabel> (mRankTurbulence, "PlayerRank");
            UILabel playerNameLabel = UnityTools.GetComponent<UILabel> (mRankTurbulence, "PlayerRank/LabelName");
            UILabel playerFractionLabel = UnityTools.GetComponent<UILabel> (mRankTurbulence, "PlayerRank/LabelFraction");

            // Each row under OtherRank shows the entry at the same index and rows past the end of
            // RankDatas are blanked, e.g. 3 entries and 5 rows leave rows 3 and 4 empty.
            for (int i = 0; i < otherRank.childCount; i++) {
                Transform rank = otherRank.GetChild (i);
                if (i > SceneHelper.RankDatas.Count - 1) {
                    UnityTools.GetComponent<UILabel> (rank, "LabelName").text = string.Empty;
                    UnityTools.GetComponent<UILabel> (rank, "LabelFraction").text = string.Empty;
                } else {
                    RankData data = SceneHelper.RankDatas [i];
                    UnityTools.GetComponent<UILabel> (rank, "LabelName").text = data.Name;
                    UnityTools.GetComponent<UILabel> (rank, "LabelFraction").text = data.Fraction.ToString ();
                }
            }

            // The player's own row is filled separately from the list rows, so it shows even when
            // the player ranks below the visible rows; if no entry matches, these labels keep
            // their last text.
            if (Singleton<UnitManager>.Instance.LocalPlayer != null) {
                RankData data = SceneHelper.RankDatas.Find (IsLocalPlayerRank);
                if (data != null) {
                    // The rank is the 1-based position of the player's entry, found again by ID,
                    // so index 0 shows 1.
                    playerRankLabel.text = string.Format ("{0}", SceneHelper.RankDatas.FindIndex (x => x.ID == data.ID) + 1);
                    playerNameLabel.text = data.Name;
                    playerFractionLabel.text = data.Fraction.ToString ();
                }
            }
        } else if (OnlineTimeLimit.Instance != null) {
            UnityTools.SetActive (mRankTurbulence, false);
            UnityTools.SetActive (mRankTeam, false);
            UnityTools.SetActive (mRankTimeLimit, true);

            Transform otherRank = mRankTimeLimit.Find ("OtherRank");
            UILabel playerRankLabel = UnityTools.GetComponent<UILabel> (mRankTimeLimit, "PlayerRank");
            UILabel playerNameLabel = UnityTools.GetComponent<UILabel> (mRankTimeLimit, "PlayerRank/LabelName");
            UILabel playerFractionLabel = UnityTools.GetComponent<UILabel> (mRankTimeLimit, "PlayerRank/LabelFraction");

            // Same row fill as the turbulence branch, except the score column shows KillerCount
            // instead of Fraction.
            for (int i = 0; i < otherRank.childCount; i++) {
                Transform rank = otherRank.GetChild (i);
                if (i > SceneHelper.RankDatas.Count - 1) {
                    UnityTools.GetComponent<UILabel> (rank, "LabelName").text = string.Empty;
                    UnityTools.GetComponent<UILabel> (rank, "LabelFraction").text = string.Empty;
                } else {
                    RankData data = SceneHelper.RankDatas [i];
                    UnityTools.GetComponent<UILabel> (rank, "LabelName").text = data.Name;
                    UnityTools.GetComponent<UILabel> (rank, "LabelFraction").text = data.KillerCount.ToString ();
                }
            }

            if (Singleton<UnitManager>.Instance.LocalPlayer != null) {
                RankData data = SceneHelper.RankDatas.Find (IsLocalPlayerRank);
                if (data != null) {
                    playerRankLabel.text = string.Format ("{0}", SceneHelper.RankDatas.FindIndex (x => x.ID == data.ID) + 1);
                    playerNameLabel.text = data.Name;
                    playerFractionLabel.text = data.KillerCount.ToString ();
                }
            }
        } else if (OnlineTeamLevel.Instance != null) {
            UnityTools.SetActive (mRankTurbulence, false);
            UnityTools.SetActive (mRankTeam, true);
            UnityTools.SetActive (mRankTimeLimit, false);

            // The team panel is only filled when the local player has a rank entry, because that
            // entry's team decides which side counts as friend and where each MVP goes.
            if (Singleton<UnitManager>.Instance.LocalPlayer != null) {
                RankData playerRank = SceneHelper.RankDatas.Find (IsLocalPlayerRank);
                if (playerRank != null) {
                    Transform otherRank = mRankTeam.Find ("OtherRank");
                    UILabel friendFractionLabel = UnityTools.GetComponent<UILabel> (otherRank, "LabelFriendFraction");
                    UILabel enemyFractionLabel = UnityTools.GetComponent<UILabel> (otherRank, "LabelEmenyFraction");

                    UILabel playerKillerCountLabel = UnityTools.GetComponent<UILabel> (mRankTeam, "PlayerRank/LabelKillerCount");

                    UILabel blueMvpNameLabel = UnityTools.GetComponent<UILabel> (mRankTeam, "SpriteBlue/LabelBlueMvpName");
                    UILabel blueMvpKillerCountLabel = UnityTools.GetComponent<UILabel> (mRankTeam, "SpriteBlue/LabelBlueMvpKillerCount");
                    UILabel redMvpNameLabel = UnityTools.GetComponent<UILabel> (mRankTeam, "SpriteRed/LabelRedMvpName");
                    UILabel redMvpKillerCountLabel = UnityTools.GetComponent<UILabel> (mRankTeam, "SpriteRed/LabelRedMvpKillerCount");

                    playerKillerCountLabel.text = playerRank.KillerCount.ToString ();

                    // Team totals are the sums of KillerCount per team; an MVP is the first entry
                    // with the strictly highest KillerCount, so a tie keeps the earlier entry.
                    int blueFraction = 0;
                    int redFraction = 0;

                    RankData blueMvpData = null;
                    RankData redMvpData = null;

                    // MVP slots are relative to the player's team: for a blue player blue entries
                    // feed the blue slot, but for a red player red entries feed the blue slot and
                    // blue entries the red one, so the blue slot always holds the player's own
                    // side. Entries whose Team is neither value are skipped, and a player on
                    // neither team gets totals but no MVPs.
                    foreach (RankData data in SceneHelper.RankDatas) {
                        switch ((EChannelTeam)data.Team) {
                        case EChannelTeam.Blue:
                            blueFraction += data.KillerCount;
                            if (playerRank.Team == (int)EChannelTeam.Blue) {
                                if (blueMvpData == null) {
                                    blueMvpData = data;
                                } else if (data.KillerCount > blueMvpData.KillerCount) {
                                    blueMvpData = data;
                                }
                            } else if (playerRank.Team == (int)EChannelTeam.Red) {
                                if (redMvpData == null) {
                                    redMvpData = data;
                                } else if (data.KillerCount > redMvpData.KillerCount) {
                                    redMvpData = data;
                                }
                            }
                            break;
                        case EChannelTeam.Red:
                            redFraction += data.KillerCount;
                            if (playerRank.Team == (int)EChannelTeam.Blue) {
                                if (redMvpData == null) {
                                    redMvpData = data;
                                } else if (data.KillerCount > redMvpData.KillerCount) {
                                    redMvpData = data;
                                }
                            } else if (playerRank.Team == (int)EChannelTeam.Red) {
                                if (blueMvpData == null) {
                                    blueMvpData = data;
                                } else if (data.KillerCount > blueMvpData.KillerCount) {
                                    blueMvpData = data;
                                }
                            }
                            break;
                        }
                    }

                    // MVP labels are written only when a candidate was found, so a side with no
                    // entries keeps its previous name and count.
                    if (blueMvpData != null) {
                        blueMvpNameLabel.text = blueMvpData.Name;
                        blueMvpKillerCountLabel.text = blueMvpData.KillerCount.ToString ();
                    }
                    if (redMvpData != null) {
                        redMvpNameLabel.text = redMvpData.Name;
                        redMvpKillerCountLabel.text = redMvpData.KillerCount.ToString ();
                    }



                    // Friend and enemy totals swap with the player's team, e.g. blue 12 and red 7
                    // show 12 vs 7 for a blue player and 7 vs 12 for a red one.
                    switch ((EChannelTeam)playerRank.Team) {
                    case EChannelTeam.Blue:
                        friendFractionLabel.text = blueFraction.ToString ();
                        enemyFractionLabel.text = redFraction.ToString ();
                        break;
                    case EChannelTeam.Red:
                        friendFractionLabel.text = redFraction.ToString ();
                        enemyFractionLabel.text = blueFraction.ToString ();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置主动技能.
    /// </summary>
    public void SetSkillItemBase (ItemBase itemBase)
    {
        // Kept for OnClickButtonSkill; a null item hides the skill button, otherwise the icon
        // comes from the buff whose ID is the item's ActiveSkill, the same ID the click adds as a
        // buff.
        mSkillItemBase = itemBase;
        if (itemBase == null) {
            UnityTools.SetActive (mButtonSkill, false);
        } else {
            UnityTools.SetActive (mButtonSkill, true);
            BuffBase buff = Singleton<BuffBaseManager>.Instance.GetItem (itemBase.ActiveSkill);
            mSpriteSkinIcon.spriteName = buff.Icon;
        }
    }

    private void Awake ()
    {
        // Widgets are located by fixed child paths, so these strings must match the prefab
        // hierarchy; mUIRoot supplies the manual screen size that UpdateArrow clamps arrows to.
        mUIRoot = GetComponentInParent<UIRoot> ();
        mPanel = GetComponent<UIPanel> ();
        mLabelTime = UnityTools.GetComponent<UILabel> (transform, "AnchorTopLeft/LabelTime");
        mLabelTimeEnd = UnityTools.GetComponent<UILabel> (transform, "AnchorTopLeft/LabelTimeEnd");
        mLabelPing = UnityTools.GetComponent<UILabel> (transform, "AnchorTopLeft/LabelPing");
        mLabelPlayerCount = UnityTools.GetComponent<UILabel> (transform, "AnchorTopLeft/LabelPlayerCount");
        mLabelLevel = UnityTools.GetComponent<UILabel> (transform, "AnchorTop/LabelLevel");
        mLabelExp = UnityTools.GetComponent<UILabel> (transform, "AnchorTop/LabelExp");
        mSpritePingIcon = UnityTools.GetComponent<UISprite> (transform, "AnchorTopLeft/LabelPing/SpritePingIcon");
        mSliderExp = UnityTools.GetComponent<UISlider> (transform, "AnchorTop/SliderExp");
        mButtonSkill = transform.Find ("AnchorBottomRight/ButtonSkill");
        mSpriteSkinIcon = UnityTools.GetComponent<UISprite> (transform, "AnchorBottomRight/ButtonSkill/SpriteSkinIcon");
        mSpriteSkinCD = UnityTools.GetComponent<UISprite> (transform, "AnchorBottomRight/ButtonSkill/SpriteSkinCD");
        mRankTurbulence = transform.Find ("AnchorTopRight/RankTurbulence");
        mRankTeam = transform.Find ("AnchorTopRight/RankTeam");
        mRankTimeLimit = transform.Find ("AnchorTopRight/RankTimeLimit");
        mBuffGrid = UnityTools.GetComponent<UIGrid> (transform, "AnchorTop/BuffGrid");
        mBuffControl = transform.Find ("AnchorTop/BuffGrid/BuffControl");
        mButtonQuit = transform.Find ("AnchorTopRight/ButtonQuit");
        mGestureLeft = transform.Find ("GestureLeft");
        mGestureRight = transform.Find ("GestureRight");

        // The scene's arrow becomes arrowList[0], the instance UpdateArrow clones.
        mArrow = transform.Find ("AnchorCnter2/Arrow");
        arrowList.Add (mArrow);

        // The turbulence and team rank panels and the buff template start hidden until SetRankData
        // or the buff loop turns them on; the quit button shows only in turbulence levels.
        UnityTools.SetActive (mRankTurbulence, false);
        UnityTools.SetActive (mRankTeam, false);
        UnityTools.SetActive (mBuffControl, false);
        UnityTools.SetActive (mButtonQuit, OnlineTurbulenceLevel.Instance != null || OfflineTurbulenceLevel.Instance != null);
    }

    private void Start ()
    {
        // UpdateLevelTime runs at once and then every second until the time-limit branch cancels
        // it.
        InvokeRepeating ("UpdateLevelTime", 0f, 1f);

        // 手势
        switch (PlayerPrefs.GetInt ("GameSettingGesture", 0)) {
        // The stored gesture setting picks which gesture control shows: 0, also the default when
        // unset, shows the right one and 1 the left; any other value leaves both as the prefab set
        // them.
        case 0:
            UnityTools.SetActive (mGestureLeft, false);
            UnityTools.SetActive (mGestureRight, true);
            break;
        case 1:
            UnityTools.SetActive (mGestureLeft, true);
            UnityTools.SetActive (mGestureRight, false);
            break;
        }
    }

    private void UpdateLevelTime ()
    {
        SetRankData ();

        if (Singleton<UnitManager>.Instance.LocalPlayer != null && Singleton<UnitManager>.Instance.LocalPlayer.BuffManager != null) {
            BuffManager buffManager = Singleton<UnitManager>.Instance.LocalPlayer.BuffManager;

            // Grid children are named by buff ID; each stays active only while the player still
            // holds a buff with that ID, so expired buffs are hidden rather than destroyed.
            List<Transform> children = mBuffGrid.GetChildList ();
            for (int i = 0; i < children.Count; i++) {
                int ID = int.Parse (children [i].name);
                UnityTools.SetActive (children [i], buffManager.BuffList.Exists (x => x.ID == ID));
            }

            foreach (Buff buff in Singleton<UnitManager>.Instance.LocalPlayer.BuffManager.BuffList) {
                // Buffs whose BuffBase.Show is 0 get no icon.
                if (buff.BuffBase.Show == 0) {
                    continue;
                }
                // An existing child named by the buff ID is reused, otherwise mBuffControl is
                // cloned into the grid; renaming it lets the next tick find it by ID.
                Transform buffItem = mBuffGrid.transform.Find (buff.BuffBase.ID.ToString ());
                if (buffItem == null) {
                    buffItem = UnityTools.AddChild (mBuffControl, mBuffGrid);
                }

                buffItem.name = buff.BuffBase.ID.ToString ();

                UnityTools.SetActive (buffItem, true);

                UISprite spriteIcon = UnityTools.GetComponent<UISprite> (buffItem, "SpriteIcon");
                UISprite spriteCD = UnityTools.GetComponent<UISprite> (buffItem, "SpriteCD");

                spriteIcon.spriteName = buff.BuffBase.Icon;

                // BuffBase.Time is in milliseconds and is scaled to seconds to match LeftTime, so
                // the overlay fills as the buff runs down, e.g. 3 s left of 10000 ms gives 1 -
                // 3/10 = 0.7.
                spriteCD.fillAmount = 1f - buff.LeftTime / (buff.BuffBase.Time * 0.001f);
            }

            mBuffGrid.Reposition ();
        }

        // Ping up to 100 is shown white with one icon and above 100 red with the other; the
        // brackets are NGUI color tags closed by [-].
        mLabelPing.text = string.Format ("[{0}]{1}[-]", TNManager.ping <= 100 ? "FFFFFF" : "FF0000", TNManager.ping);
        mSpritePingIcon.spriteName = TNManager.ping <= 100 ? "延时绿" : "延时红";

        // Ping and player count update even when no level is running; only the timer below needs
        // BaseLevel.Instance.
        mLabelPlayerCount.text = Singleton<UnitManager>.Instance.UnitInfos.Count.ToString ();
        if (BaseLevel.Instance == null) {
            return;
        }
        // Remaining time is LimitTime minus the whole seconds of LevelTime; a limit of 0 or less
        // means no countdown and both labels are cleared.
        int curTime = (int)BaseLevel.Instance.LevelTime;
        if (SceneHelper.CurrentScene != null && SceneHelper.CurrentScene.LimitTime > 0) {
            int leftTime = SceneHelper.CurrentScene.LimitTime - curTime;
            // When time runs out the tick cancels itself before calling OnLose, so the loss fires
            // once; the labels are still written on this last tick.
            if (leftTime <= 0) {
                CancelInvoke ("UpdateLevelTime");
                BaseLevel.Instance.OnLose ();
            }
            // The last ten seconds show a bare number in mLabelTimeEnd; before that mLabelTime
            // shows mm : ss, e.g. 125 seconds gives 02 : 05, and minutes wrap at 60, so 3600
            // seconds shows 00 : 00.
            if (leftTime <= 10) {
                mLabelTime.text = string.Empty;
                mLabelTimeEnd.text = leftTime.ToString ();
            } else {
                mLabelTime.text = string.Format ("{0:D2} : {1:D2}", leftTime / 60 % 60, leftTime % 60);
                mLabelTimeEnd.text = string.Empty;
            }
        } else {
            mLabelTime.text = string.Empty;
            mLabelTimeEnd.text = string.Empty;
        }
    }

    private void OnClickButtonSkill (GameObject sender)
    {
        // A press does nothing when the player is missing or dead, no skill is set, or the
        // cooldown overlay is still above zero.
        if (Singleton<UnitManager>.Instance.LocalPlayer == null || Singleton<UnitManager>.Instance.LocalPlayer.Dead) {
            return;
        }
        if (mSkillItemBase == null) {
            return;
        }
        if (mSpriteSkinCD.fillAmount > 0f) {
            return;
        }
        // Item 2002 can only be used while the local player is grounded.
        if (mSkillItemBase.ID == 2002) {
            if (!Singleton<UnitManager>.Instance.LocalPlayer.IsGrounded) {
                return;
            }
        }
        // The tween drains the overlay from 1 to 0 over ActiveSkillCD milliseconds scaled to
        // seconds, e.g. 5000 ms takes 5 s, and the fillAmount check above blocks presses until it
        // reaches 0.
        DOVirtual.Float (1f, 0f, mSkillItemBase.ActiveSkillCD * 0.001f, (float value) =>
        {
            mSpriteSkinCD.fillAmount = value;
        });

        Singleton<UnitManager>.Instance.LocalPlayer.AddBuff (mSkillItemBase.ActiveSkill);
        Singleton<UnitManager>.Instance.LocalPlayer.UseSkinSkill ();
    }

    private void OnClickButtonQuit (GameObject sender)
    {
        // Quitting needs confirmation; only the confirm handler ends the level, and it tests
        // BaseLevel.Instance again because it runs later, when the box is confirmed.
        MessageWnd messageWnd = Window<MessageWnd>.Open ();
        messageWnd.ConfirmHandler = delegate ()
        {
            if (BaseLevel.Instance != null) {
                BaseLevel.Instance.OnLose ();
            }
        };
        messageWnd.SetMessage ("确定要退出游戏吗?");
    }

    /// <summary>
    /// Places arrow number index on the edge of a rectangle the size of the UI root, pointing at
    /// the enemy. The XZ offset's angle is shifted by -90 degrees so 0 means straight up; the edge
    /// distance is the smaller of half-width/|sin| and half-height/|cos|, where that ray meets the
    /// rectangle. E.g. an enemy straight ahead on +z gives angle 0, c infinite and l = height/2, so
    /// the arrow sits at the top edge.
    /// </summary>
    public void UpdateArrow (int index, Unit enemy)
    {
        int m;
        Transform newArrow;
        // Arrows are cloned until the index exists. They are never destroyed, only hidden when
        // unused.
        for (m = arrowList.Count; m < index + 1; m++) {
            newArrow = Instantiate (arrowList [0]);
            newArrow.SetParent (arrowList [0].parent, false);
            arrowList.Add (newArrow);
        }

        Transform arrow = arrowList [index];
        UnityTools.SetActive (arrow, true);
        Vector3 direction = enemy.Transform.localPosition - Singleton<UnitManager>.Instance.LocalPlayer.Transform.localPosition;
        float angle = (float)Math.Atan2 (direction.z, direction.x) / Mathf.PI * 180 - 90;
        float theta = angle / 180 * Mathf.PI;

        double c = (mUIRoot.manualWidth) / 2 / Math.Sin (theta);
        double l = mUIRoot.manualHeight / 2 / Math.Cos (theta);
        c = Math.Min (Math.Abs (c), Math.Abs (l));

        // Dividing by the parent's x scale converts the screen-space distance into the parent's
        // local units; the arrow is rotated by the same angle so it points outward.
        arrow.localPosition = new Vector2 (direction.x, direction.z).normalized * (float)c / arrow.parent.localScale.x;
        arrow.localEulerAngles = new Vector3 (0, 0, angle);
    }

    void Update ()
    {
        // Each frame counts enemies within 15.8 units as nearby and collects the distances of the
        // rest, which are the only ones that can get arrows.
        int nearbyCount = 0;

        float minDis = 10000000;

        const float length = 15.8f;

        if (Singleton<UnitManager>.Instance.LocalPlayer == null ||
            Singleton<UnitManager>.Instance.LocalPlayer.Transform == null) {
            return;
        }

        int arrowCount = 0;
        List<float> disList = new List<float> ();
        foreach (var info in Singleton<UnitManager>.Instance.EnemyInfos) {
            if (info == null || info.Transform == null) {
                continue;
            }
            float distance = Vector3.Distance (info.Transform.localPosition, Singleton<UnitManager>.Instance.LocalPlayer.Transform.localPosition);

            if (distance <= length) {
                ++nearbyCount;
            } else {
                disList.Add (distance);
            }
        }

        // With more than five far enemies the cutoff sits just above the fifth smallest distance,
        // so only the five closest pass; with five or fewer the large default lets all through.
        // E.g. 20, 30, 40, 50, 60, 70 give a cutoff of 60.0001.
        if (disList.Count > 5) {
            disList.Sort ();
            minDis = disList [4] + 0.0001f;
        }

        // Arrows are drawn only when no enemy is nearby or there are at most five units in total;
        // enemies are walked in EnemyInfos order and the count stops at five even if ties pass the
        // cutoff.
        if (nearbyCount == 0 || Singleton<UnitManager>.Instance.UnitInfos.Count <= 5) {
            foreach (var info in Singleton<UnitManager>.Instance.EnemyInfos) {
                if (info == null || info.Transform == null) {
                    continue;
                }
                float distance = Vector3.Distance (info.Transform.localPosition, Singleton<UnitManager>.Instance.LocalPlayer.Transform.localPosition);

                if (distance <= length) {
                    continue;
                } else {
                    if (distance < minDis) {
                        UpdateArrow (arrowCount, info);
                        arrowCount++;
                        if (arrowCount == 5) {
                            break;
                        }
                    }
                }

            }
        }
        // Every pooled arrow not placed this frame is hidden, which hides all of them when the
        // branch above drew none.
        for (int i = arrowCount; i < arrowList.Count; i++) {
            arrowList [i].gameObject.SetActive (false);
        }
    }
}
