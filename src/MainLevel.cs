/*
 * Main scene controller: it clears NetworkManager and opens the in-game main window when loading
 * finishes, and closes that window on exit.
 */
using UnityEngine;

/// <summary>
/// 游戏界面
/// </summary>
public class MainLevel : BaseLevel
{
    public delegate void StartEventHandler();
    public static StartEventHandler StartHandler;

    public static MainLevel Instance { get; private set; }

    public override void OnLoadingFinished()
    {
        NetworkManager.Instance.Clear();
        Window<InGameMainWnd>.Open();

        base.OnLoadingFinished();
    }

    public override void OnAwake()
    {
        Instance = this;
        base.OnAwake();
    }

    public override void OnStart()
    {
        // 跨天判断
        SpawnHelper.Init();

        // 处理事件队列
        if (StartHandler != null)
        {
            // Callbacks queued by other code before this scene starts run once, after
            // SpawnHelper.Init.
            StartHandler();
        }

        // Cleared so that queued callbacks don't run again the next time the scene starts.
        StartHandler = null;

        NetworkManager.Instance.CheckRelogin();

        base.OnStart();
    }

    public override void OnExit()
    {
        Window<InGameMainWnd>.Close();

        base.OnExit();
    }
}
