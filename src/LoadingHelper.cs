/*
 * Switches scenes by level id. LoadScene puts one LoadingHelper on the main script's object, and
 * Load starts the LoadLevelAsync coroutine, which clears the game's managers, shows the loading
 * window, loads the scene, builds the level object for its scene type and then notifies listeners.
 * While it runs, IsLoading is true and the current channel id is held in TNet's mLoadingLevel;
 * both are released when the coroutine ends, after which the component destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class LoadingHelper : MonoBehaviour
{
    /// <summary>
    /// Static, so any code can check whether a load is running; only LoadLevelAsync sets it.
    /// </summary>
    public static bool IsLoading { get; private set; }
    AsyncOperation mAsync;
    
    /// <summary>
    /// Reuses the helper if a load is already running; Load stops that load, so only the last one
    /// asked for runs.
    /// </summary>
    public static void LoadScene(int id)
    {
        LoadingHelper helper = MainScript.Instance.GetComponent<LoadingHelper>();
        if (!helper)
            helper = MainScript.Instance.AddComponent<LoadingHelper>();

        helper.Load(id);
    }

    public void Load(int id)
    {
        // An unknown id logs an error and leaves any load already running untouched.
        LevelSetup levelSetup = Singleton<LevelSetupManager>.Instance.GetItem(id);
        if (levelSetup == null)
        {
            Debug.LogErrorFormat("LoadingHelper: 找不到表格数据SceneAttrib[{0}]", id);
            return;
        }
        else
        {
            // Started by name so it can be stopped with StopCoroutine("LoadLevelAsync"); a load
            // stopped while still loading gives back its hold on the channel.
            StopCoroutine("LoadLevelAsync");
            if (IsLoading)
                TNet.TNManager.mInstance.mLoadingLevel.Remove(TNet.TNManager.lastChannelID);
            StartCoroutine("LoadLevelAsync", levelSetup);
        }
    }

    IEnumerator LoadLevelAsync(LevelSetup levelSetup)
    {
        if (SceneHelper.CurrentScene != null)
        {
            // Leaving one of the three online scene types destroys every TNObject still present
            // before anything else is cleared.
            if (SceneHelper.CurrentScene.Type == (int)ESceneType.OnlineTurbulence || 
                SceneHelper.CurrentScene.Type == (int)ESceneType.OnlineTimeLimit || 
                SceneHelper.CurrentScene.Type == (int)ESceneType.OnlineTeam)
            {
                foreach (var item in UnityEngine.Object.FindObjectsOfType<TNet.TNObject>())
                {
                    Destroy(item.gameObject);
                }
            }
        }

        IsLoading = true;
        TNet.TNManager.mInstance.mLoadingLevel.Add(TNet.TNManager.lastChannelID);

        // Set before the build switch below, which reads the scene type back from it.
        SceneHelper.CurrentScene = levelSetup;
        // 清除
        Singleton<ActionManager>.Instance.Clear();
        Singleton<UnitManager>.Instance.Clear();
        Singleton<BuffPoolManager>.Instance.Clear();
        Singleton<ResourcesManager>.Instance.Clear();

        // Any open loading windows are closed first, then one is opened for this load.
        Window<LoadingWnd>.CloseAll();
        Window<LoadingWnd>.Open();

        // 加载场景
        mAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelSetup.Scene);
        // Resumes only once the scene has finished loading.
        yield return mAsync;

        if (!string.IsNullOrEmpty(levelSetup.BackgroundMusic))
        {
            var audioSource = GetComponent<AudioSource>();
            if (audioSource != null)
            {
                var clip = Resources.Load<AudioClip>(levelSetup.BackgroundMusic);
                if (clip != null)
                {
                    audioSource.clip = clip;
                    audioSource.volume = 0f;
                    audioSource.Play();
                    // Fades the new music in from volume 0 to 1 over 2 seconds with a DOTween
                    // virtual tween.
                    DOVirtual.Float(0, 1, 2,
                        (float value) =>
                        {
                            audioSource.volume = value;
                        });
                }
            }
        }

        // The four battle scene types wait 2 seconds before loading counts as done; other types go
        // straight on.
        float delaySeconds = 0f;
        switch ((ESceneType)SceneHelper.CurrentScene.Type)
        {
            case ESceneType.STARTUP:
                BuildStartUp();
                break;
            case ESceneType.LOGIN:
                BuildLogin();
                break;
            case ESceneType.MAIN:
                BuildMain();
                break;
            case ESceneType.OnlineTurbulence:
                delaySeconds = 2f;
                BuildOnlineTurbulence();
                break;
            case ESceneType.OnlineTimeLimit:
                delaySeconds = 2f;
                BuildTimeLimit();
                break;
            case ESceneType.OfflinePractice:
                delaySeconds = 2f;
                BuildOfflinePractice();
                break;
            case ESceneType.OnlineTeam:
                delaySeconds = 2f;
                BuildOnlineTeam();
                break;
            default:
                break;
        }

        yield return new WaitForSeconds(delaySeconds);

        // Cleared before the notification so listeners already see loading as finished.
        IsLoading = false;
        TNet.TNManager.mInstance.mLoadingLevel.Remove(TNet.TNManager.lastChannelID);

        MainScript.Instance.Notify(new NotifySceneLoadFinishedCmd());

        if(BaseLevel.Instance)
            BaseLevel.Instance.OnLoadingFinished();

        //等待进入场景动画完成
        yield return new WaitForSeconds(2f);

        Window<LoadingWnd>.Close();

        // Removes the component so the next LoadScene adds a fresh one; for a battle scene the
        // window closes about 4 seconds after the scene itself loaded.
        Destroy(this);
    }

    private void BuildStartUp()
    {

    }

    private void BuildLogin()
    {
        new GameObject("LoginLevel").AddComponent<LoginLevel>();
    }

    private void BuildMain()
    {
        new GameObject("MainLevel").AddComponent<MainLevel>();
    }

    private void BuildOnlineTurbulence()
    {
        new GameObject("OnlineTurbulenceLevel").AddComponent<OnlineTurbulenceLevel>();
    }

    private void BuildTimeLimit()
    {
        new GameObject("OnlineTeamLevel").AddComponent<OnlineTimeLimit>();
    }

    private void BuildOfflinePractice()
    {
        new GameObject("OfflineTurbulenceLevel").AddComponent<OfflineTurbulenceLevel>();
        // The practice arena also needs the after-image manager and a pickup on each side.
        new GameObject("AfterImageEffectsManager").AddComponent<AfterImageEffectsManager>();
        // Items appear at x = 6 and buffs at x = -6, each drawn by weight from the lists
        // SpawnHelper.Init fills.
        SpawnHelper.Spawn(SpawnHelper.RandomItems, SpawnHelper.RandomItemMax, new Vector3(6f, 0f, 0f));
        SpawnHelper.Spawn(SpawnHelper.RandomBuffs, SpawnHelper.RandomBuffMax, new Vector3(-6f, 0f, 0f));
    }

    private void BuildOnlineTeam()
    {
        new GameObject("OnlineTeamLevel").AddComponent<OnlineTeamLevel>();
    }
}
