/*
 * Logs in through the platform SDK, then signs in to the game server with the SDK user ID and
 * token, tagged with a "U8|" plus channel prefix. On success, it stores the player data, registers
 * the analytics user and loads the next scene.
 */
using UnityEngine;


/// <summary>
/// 正式服登录界面
/// </summary>
public class LoginSDKWnd : BaseWindow
{
    public void OnClickButtonLogin()
    {
        // The result callback is set before Login is called so the reply is handled. Each click
        // replaces the previous callback. A result with isSuc false does nothing.
        U8SDKInterface.Instance.OnLoginSuc = (U8LoginResult loginData) =>
        {
            if (loginData.isSuc)
            {
                GlobalScript.ShowLoadingStart();
                NetworkModule.Instance.Login(loginData.userID, loginData.token, "U8|" + SDKConstants.Channel,
                    (error, data) =>
                    {
                        GlobalScript.ShowLoadingEnd();
                        if (!string.IsNullOrEmpty(error))
                        {
                            Window<ErrorWnd>.Open().SetMessage(error);
                        }
                        else
                        {
                            Singleton<PlayerDataManager>.Instance.OnPlayerData(data);
                            GameAnalyticsHelper.CreateUser(data.Accid);
                            LoadingHelper.LoadScene(3000);
                        }
                    });
            }
        };
        U8SDKInterface.Instance.Login();
    }
}
