/*
 * Applies saved graphics and audio settings from PlayerPrefs at start-up. The stored quality flag
 * runs opposite to Unity's quality level: stored 0 selects level 1 and stored 1 selects level 0.
 */
using UnityEngine;

public class GameSettingHelper
{
    public static int GameSettingQuality;
    public static void Init()
    {
        GameSettingQuality = PlayerPrefs.GetInt("GameSettingQuality", 0);
        // On first launch the choice comes from device memory: above 2048 MB stores 0 (level 1),
        // otherwise it stores 1 (level 0).
        if (PlayerPrefs.GetInt("OnStartGame", 0) == 0)
        {
            PlayerPrefs.SetInt("OnStartGame", 1);
            if (SystemInfo.systemMemorySize > 2048)
            {
                PlayerPrefs.SetInt("GameSettingQuality", 0);
                QualitySettings.SetQualityLevel(1, true);
            }
            else
            {
                PlayerPrefs.SetInt("GameSettingQuality", 1);
                QualitySettings.SetQualityLevel(0, true);
            }
        }
        else
        {
            switch (GameSettingQuality)
            {
                case 0:
                    QualitySettings.SetQualityLevel(1, true);
                    break;
                case 1:
                    QualitySettings.SetQualityLevel(0, true);
                    break;
            }
        }
        
        // Stored 0 sets the mixer's MusicPitch to 1 and stored 1 sets it to 0; any other stored
        // value leaves the mixer as it is. The sound-effect switch below works the same way.
        switch (PlayerPrefs.GetInt("GameSettingMusic", 0))
	    {
            case 0:
                MainScript.Instance.AudioMixers.SetFloat("MusicPitch", 1f);
                break;
            case 1:
                MainScript.Instance.AudioMixers.SetFloat("MusicPitch", 0f);
                break;
	    }

        switch (PlayerPrefs.GetInt("GameSettingSoundEffect", 0))
        {
            case 0:
                MainScript.Instance.AudioMixers.SetFloat("SoundEffectPitch", 1f);
                break;
            case 1:
                MainScript.Instance.AudioMixers.SetFloat("SoundEffectPitch", 0f);
                break;
        }
    }
}
