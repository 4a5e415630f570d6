/*
 * Login scene controller. On start it shows the loading indicator and connects to the login server
 * on port 4001. When loading finishes, it opens the SDK login window if an SDK is active, or the
 * plain login window otherwise.
 */
using UnityEngine;

/// <summary>
/// 登录
/// </summary>
public class LoginLevel : BaseLevel
{
    public static LoginLevel Instance { get; private set; }

    public override void OnLoadingFinished()
    {
        // 打开登陆界面
        if (SDKHelper.Sdked)
        {
            Window<LoginSDKWnd>.Open();
        }
        else
        {
            Window<LoginWnd>.Open();
        }

        base.OnLoadingFinished();
    }

    public override void OnAwake()
    {
        Instance = this;
        base.OnAwake();
    }

    public override void OnStart()
    {
        GlobalScript.ShowLoadingStart();
        NetworkModule.Instance.Connect(Constant.LOGIN_ADDR, 4001, err =>
        {
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(err))
            {
                Window<ErrorWnd>.Open().SetMessage(err);
                // 强制出游戏
                Window<ErrorWnd>.Instance.ConfirmHandler = () =>
                {
                    // Confirming the error loads scene 2000, the same scene MainScript loads at
                    // launch.
                    LoadingHelper.LoadScene(2000);
                };
            }
        });

        base.OnStart();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
