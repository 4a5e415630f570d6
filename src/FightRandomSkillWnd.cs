/*
 * Runs the random skill pick. Each AddSkillPoint queues one pick, SetRandomSkillItem fills three
 * grid slots from MathUtility.GetRandomSkillBase, and each click grants the chosen skill, then
 * refills the grid or closes the window when no points remain. A first-time point also shows an
 * overlay and a countdown coroutine that, if no pick stops it, leaves all channels and loads
 * another scene. mFirst, mSkillPoint and mWaitClickRoutine carry this state between the three
 * paths.
 */
using System.Collections;

using UnityEngine;

public class FightRandomSkillWnd : BaseWindow
{
    private UIGrid mGrid;
    private UISprite mBackground;
    private UILabel mRandomText;
    private UILabel mRandomCountDown;
    private int mRandomValue;
    private int mRandomMax;
    private int mSkillPoint;
    private bool mFirst;
    private Coroutine mWaitClickRoutine;

    /// <summary>
    /// Each call adds one pending pick. Only the first pending point fills the grid, and later
    /// points refill it after a pick. A first-time call also shows the overlay and starts the
    /// timeout; a later point added before the first pick keeps both.
    /// </summary>
    public void AddSkillPoint (bool first)
    {
        // mFirst stays set once any call passes true, until the first pick clears it; a false call
        // with no first-time pick pending hides the overlay.
        mFirst = mFirst || first;
        if (mFirst) {
            UnityTools.SetActive (mBackground, true);
            UnityTools.SetActive (mRandomText, true);
            if (first) {
                mWaitClickRoutine = StartCoroutine(AutoLeaveCountdown());
            }
        } else {
            UnityTools.SetActive (mRandomText, false);
            UnityTools.SetActive (mBackground, false);
        }

        mSkillPoint++;

        if (mSkillPoint == 1) {
            SetRandomSkillItem ();
        }
    }

    /// <summary>
    /// 设置随机技能列表.
    /// </summary>
    public void SetRandomSkillItem ()
    {
        if (Singleton<UnitManager>.Instance.LocalPlayer == null) {
            return;
        }
        SkillBase[] skillBases = MathUtility.GetRandomSkillBase(Singleton<UnitManager>.Instance.LocalPlayer);
        // Exactly three grid children are used and the returned array is read at indices 0 to 2; a
        // null entry hides its slot, and each shown slot stores its SkillBase as user data for the
        // click handler.
        for (int i = 0; i < 3; i++) {
            Transform child = mGrid.GetChild (i);
            if (skillBases[i] != null) {
                UnityTools.SetActive (child, true);
                UnityTools.SetUserData (child, skillBases[i]);
                UILabel LabelName = UnityTools.GetComponent<UILabel> (child, "LabelName");
                UISprite SpriteIcon = UnityTools.GetComponent<UISprite> (child, "SpriteIcon");

                LabelName.text = skillBases[i].Name;
                SpriteIcon.spriteName = skillBases[i].Icon;
            } else {
                UnityTools.SetActive (child, false);
            }
        }

        mGrid.Reposition ();
    }

    private void Awake ()
    {
        mGrid = UnityTools.GetComponent<UIGrid> (transform, "AnchorBottom/Grid");
        mBackground = UnityTools.GetComponent<UISprite> (transform, "Background");
        mRandomText = UnityTools.GetComponent<UILabel> (transform, "AnchorBottom/SelectTip");
        mRandomCountDown = UnityTools.GetComponent<UILabel> (transform, "AnchorBottom/SelectTip/CountDown");

        UnityTools.SetActive (mBackground, false);
    }

    IEnumerator AutoLeaveCountdown ()
    {
        // Counts from 15 down to 0, one second per step, so about 16 seconds pass before leaving;
        // from 2 down the label shows the leaving notice instead of the seconds.
        int time = 15;
        while (time >= 0) {
            if (time >= 3) {
                mRandomCountDown.text = "剩余" + time + "秒";
            } else {
                mRandomCountDown.text = "即将自动退出房间";
            }
            time--;
            yield return new WaitForSeconds (1);
        }

        // Reached only when no pick stopped the coroutine; channels are left before the scene
        // load.
        if (TNet.TNManager.isInChannel) {
            TNet.TNManager.LeaveAllChannels ();
        }
        
        LoadingHelper.LoadScene (3000);
    }

    private void OnClickButtonSkill (GameObject sender)
    {
        // The SkillBase comes from the user data SetRandomSkillItem stored on the slot, so a slot
        // without it does nothing.
        SkillBase skillBase = UnityTools.GetUserData<SkillBase> (sender);
        if (skillBase == null) {
            return;
        }
        if (Singleton<UnitManager>.Instance.LocalPlayer == null || Singleton<UnitManager>.Instance.LocalPlayer.Dead) {
            return;
        }
        if (mFirst) {
            // The first pick grants OnGodEffect(2), cancels the auto-leave timeout and hides its
            // overlay.
            mFirst = false;
            UnityTools.SetActive (mRandomText, false);
            UnityTools.SetActive (mBackground, false);
            Singleton<UnitManager>.Instance.LocalPlayer.OnGodEffect (2);
            if (mWaitClickRoutine != null) {
                StopCoroutine(mWaitClickRoutine);
                mWaitClickRoutine = null;
            }
        }
        // Shows the skill's description, grants the skill and spends one point; remaining points
        // get a fresh set of three choices at once.
        Window<FightTipWnd>.Open ().Bind (skillBase.Desc);

        Singleton<UnitManager>.Instance.LocalPlayer.AddSkillItem (skillBase.ID, true);
        mSkillPoint--;
        if (mSkillPoint <= 0) {
            Window<FightRandomSkillWnd>.Close ();
        } else {
            SetRandomSkillItem ();
        }
    }
}
