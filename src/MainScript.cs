/*
 * Persistent startup object that initialises game settings and the SDK at launch, then loads scene
 * 2000. It handles the back key, reports analytics on focus, pause and quit, and closes the
 * network on pause. Its Request, Notify and Register methods forward to NetworkModule.Instance.
 */
using System;
using ProtoBuf;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// 客户端初始化脚本
/// </summary>
public class MainScript : MonoBehaviour
{
    public static MainScript Instance { get; private set; }

    public Constant.ServerEnv ServerEnv;

    public AudioMixer AudioMixers;

    private void Awake()
    {
        // Other scripts reach it through Instance, which stays valid across scene changes because
        // DontDestroyOnLoad keeps the object.
        Instance = this;

        // 常驻
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        // 初始化游戏运行参数
        GameSettingHelper.Init();

        // 初始化SDK
        SDKHelper.Init();

        LoadingHelper.LoadScene(2000);
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            bool canExit = true;
            // Escape is also the Android back key. When an SDK is active, SDKExit returning true
            // means the SDK takes over the exit, so Application.Quit is skipped.
            if (SDKHelper.Sdked)
            {
                // 游戏退出缓冲
                canExit = !U8SDKInterface.Instance.SDKExit();
            }

            if (canExit)
            {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// 游戏运行状态切换
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (SDKConstants.Loaded)
        {
            if (focus)
            {
                GameAnalyticsHelper.OnStart();
            }
        }
    }

    /// <summary>
    /// 暂停恢复
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            GameAnalyticsHelper.OnEnd();
            // Only pausing closes the connection; resuming does nothing here.
            NetworkManager.Instance.Close();
        }
    }

    void OnApplicationQuit()
    {
        GameAnalyticsHelper.OnEnd();
    }

    public void Notify(RequestCmd cmd)
    {
        // If NetworkModule is missing or disconnected, the request is dropped silently and no
        // handler ever runs.
        if (NetworkModule.Instance != null && NetworkModule.Instance.Connected)
        {
            NetworkModule.Instance.Request(cmd, null);
        }
    }

    public void Request(RequestCmd cmd, Action<string, Response> handler)
    {
        if (NetworkModule.Instance != null && NetworkModule.Instance.Connected)
        {
            NetworkModule.Instance.Request(cmd, handler);
        }
    }

    public void Request<T>(RequestCmd cmd, Action<string, T> handler) where T : ICommand
    {
        if (NetworkModule.Instance != null && NetworkModule.Instance.Connected)
        {
            NetworkModule.Instance.Request(cmd, handler);
        }
    }

    public void Register<T>(Action<T> action) where T : ICommand
    {
        // Unlike the request methods, registration doesn't check NetworkModule.Instance or the
        // connection.
        NetworkModule.Instance.Register(action);
    }

    public void Register(ERequestTypes eventID, Action<ICommand> action)
    {
        NetworkModule.Instance.Register(eventID, action);
    }
}
