/*
 * Counts the scene's RevivalTime down on a label once per second and, on reaching 0, closes itself
 * and revives the local player if one exists; Start runs as a coroutine using the label Awake
 * cached.
 */
using System.Collections;

using UnityEngine;

public class FightReviveWnd : BaseWindow
{
    private UILabel mLabelTime;

    private void Awake ()
    {
        mLabelTime = UnityTools.GetComponent<UILabel> (transform, "AnchorCenter/LabelTime");
    }

    IEnumerator Start ()
    {
        for (int i = SceneHelper.CurrentScene.RevivalTime; i >= 0; i--) {
            mLabelTime.text = i.ToString ();
            if (i <= 0) {
                Window<FightReviveWnd>.Close ();
                if (Singleton<UnitManager>.Instance.LocalPlayer != null) {
                    Singleton<UnitManager>.Instance.LocalPlayer.OnRevive ();
                }
            }
            yield return new WaitForSeconds (1);
        }
    }
}
