/*
 * Handles username and password login against the game server and can hand off to the registration
 * window. Awake caches the two inputs, and Init refills them from PlayerPrefs on start.
 * OnWindowReset also refills them when the registration window calls back. A login is sent only
 * when both fields are non-empty. On success, the username is kept, the stored password key is
 * removed, and the next scene loads.
 */
using UnityEngine;


/// <summary>
/// 登录界面
/// </summary>
public class LoginWnd : BaseWindow
{
    private UIInput mInputUsername;
    private UIInput mInputPassword;

    /// <summary>
    /// Passed as the callback when the registration window opens, so this window refreshes its
    /// fields through Init.
    /// </summary>
    public override void OnWindowReset()
    {
        base.OnWindowReset();
        Init();
    }

    private void Awake()
    {
        mInputUsername = UnityTools.GetComponent<UIInput>(transform, "AnchorCenter/InputUsername");
        mInputPassword = UnityTools.GetComponent<UIInput>(transform, "AnchorCenter/InputPassword");
    }

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        // Unity returns an empty string for a missing key, so after a successful login the
        // password field starts blank.
        mInputUsername.value = PlayerPrefs.GetString("Username");
        mInputPassword.value = PlayerPrefs.GetString("Password");
    }

    private void Login()
    {
        GlobalScript.ShowLoadingStart();
        NetworkModule.Instance.Login(mInputUsername.value, mInputPassword.value, "default|" + SDKConstants.Channel, (error, data) =>
        {
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(error))
            {
                Window<ErrorWnd>.Open().SetMessage(error);
            }
            else
            {
                PlayerPrefs.SetString("Username", mInputUsername.value);
                // Removing the key means Init will not refill the password next time.
                PlayerPrefs.DeleteKey("Password");
                Singleton<PlayerDataManager>.Instance.OnPlayerData(data);
                GameAnalyticsHelper.CreateUser(data.Accid);
                LoadingHelper.LoadScene(3000);
            }
        });
    }

    public void OnClickButtonLogin()
    {
        if (string.IsNullOrEmpty(mInputUsername.value) || string.IsNullOrEmpty(mInputPassword.value))
        {
            Window<MessageWnd>.Open().SetMessage("提示", "用户名或密码不能为空",
                EMessageStyle.OK);
            return;
        }

        Login();
    }

    public void OnClickButtonRegister()
    {
        // This window is hidden rather than closed so it can be refreshed through OnWindowReset.
        Window<LoginWnd>.Hide();
        Window<RegisterWnd>.Open(OnWindowReset);
    }
}
