/*
 * A settings panel for graphics quality, music, sound effects and gesture hand, each stored in
 * PlayerPrefs as 0 or 1 under its own key. Each click handler writes its key and calls Init. Init
 * starts RefreshToggles, which waits until the end of the frame, turns on the toggle that matches
 * each stored value, and then calls GameSettingHelper.Init. The stored prefs, not the toggles,
 * hold the settings, and the toggles are redrawn from them after every change. Reset writes 0 to
 * all four keys, and confirm only closes, because every choice is already saved when it is
 * clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSettingWnd : BaseWindow
{
    private UIToggle mToggleHightQuality;
    private UIToggle mToggleLowQuality;
    private UIToggle mToggleMusicOn;
    private UIToggle mToggleMusicOff;
    private UIToggle mToggleSoundEffectOn;
    private UIToggle mToggleSoundEffectOff;
    private UIToggle mToggleGestureRight;
    private UIToggle mToggleGestureLeft;

    private void Awake()
    {
        mToggleHightQuality = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelQuality/ToggleHightQuality");
        mToggleLowQuality = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelQuality/ToggleLowQuality");
        mToggleMusicOn = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelMusic/ToggleMusicOn");
        mToggleMusicOff = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelMusic/ToggleMusicOff");
        mToggleSoundEffectOn = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelSoundEffect/ToggleSoundEffectOn");
        mToggleSoundEffectOff = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelSoundEffect/ToggleSoundEffectOff");
        mToggleGestureRight = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelGesture/ToggleGestureRight");
        mToggleGestureLeft = UnityTools.GetComponent<UIToggle>(transform, "AnchorCenter/Grid/LabelGesture/ToggleGestureLeft");
    }


    private void Start()
    {
        Init();
    }


    private void Init()
    {
        // Every call starts a new coroutine. Several clicks in one frame therefore each queue
        // their own refresh, and all of them read the same stored values.
        StartCoroutine(RefreshToggles());
    }


    private IEnumerator RefreshToggles()
    {
        // Because of this wait, the toggles are written after the click handler that called Init
        // has finished, not during it.
        yield return new WaitForEndOfFrame();

        {
            // The default of 0 means high quality whenever the key has never been written. A
            // stored value other than 0 or 1 leaves both quality toggles as they were.
            int quality = PlayerPrefs.GetInt("GameSettingQuality", 0);

            switch (quality)
            {
                case 0:
                    mToggleHightQuality.value = true;
                    break;
                case 1:
                    mToggleLowQuality.value = true;
                    break;
            }
        }

        {
            // Same rule as quality: 0, which is also the default, turns on music-on and 1 turns on
            // music-off.
            int music = PlayerPrefs.GetInt("GameSettingMusic", 0);

            switch (music)
            {
                case 0:
                    mToggleMusicOn.value = true;
                    break;
                case 1:
                    mToggleMusicOff.value = true;
                    break;
            }
        }

        {
            int soundEffect = PlayerPrefs.GetInt("GameSettingSoundEffect", 0);

            switch (soundEffect)
            {
                case 0:
                    mToggleSoundEffectOn.value = true;
                    break;
                case 1:
                    mToggleSoundEffectOff.value = true;
                    break;
            }
        }

        {
            // A fresh install reads 0 here and gets the right-hand gesture toggle.
            int gesture = PlayerPrefs.GetInt("GameSettingGesture", 0);

            switch (gesture)
            {
                case 0:
                    mToggleGestureRight.value = true;
                    break;
                case 1:
                    mToggleGestureLeft.value = true;
                    break;
            }
        }

        // Runs after all four prefs have been read back into the toggles, on the first refresh
        // from Start and after every change.
        GameSettingHelper.Init();
    }


    private void OnClickToggleHightQuality(GameObject sender)
    {
        // Each toggle handler writes one value and then refreshes. For example, the low-quality
        // click stores 1, and the next refresh turns mToggleLowQuality on.
        PlayerPrefs.SetInt("GameSettingQuality", 0);
        Init();
    }


    private void OnClickToggleLowQuality(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingQuality", 1);
        Init();
    }


    private void OnClickToggleMusicOn(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingMusic", 0);
        Init();
    }


    private void OnClickToggleMusicOff(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingMusic", 1);
        Init();
    }

    private void OnClickToggleSoundEffectOn(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingSoundEffect", 0);
        Init();
    }


    private void OnClickToggleSoundEffectOff(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingSoundEffect", 1);
        Init();
    }

    private void OnClickToggleGestureRight(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingGesture", 0);
        Init();
    }


    private void OnClickToggleGestureLeft(GameObject sender)
    {
        PlayerPrefs.SetInt("GameSettingGesture", 1);
        Init();
    }



    private void OnClickButtonReset(GameObject sender)
    {
        // Restores high quality, music on, sound effects on and right-hand gesture, then refreshes
        // once for all four.
        PlayerPrefs.SetInt("GameSettingQuality", 0);
        PlayerPrefs.SetInt("GameSettingMusic", 0);
        PlayerPrefs.SetInt("GameSettingSoundEffect", 0);
        PlayerPrefs.SetInt("GameSettingGesture", 0);
        Init();
    }

    private void OnClickButtonConfirm(GameObject sender)
    {
        Window<GameSettingWnd>.Close();
    }
}
