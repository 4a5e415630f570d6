/*
 * Creates a new account, then logs in with the same username and password. The register button
 * checks that all three fields are filled and that the two passwords match before calling Create.
 * Login runs only after Create succeeds. Each network call shows the loading indicator until its
 * reply, and any error opens the error window. After a successful login, the username is saved to
 * PlayerPrefs, the player data is stored, the analytics user is created and the next scene loads.
 */
using UnityEngine;

/// <summary>
/// 注册界面
/// </summary>
public class RegisterWnd : BaseWindow
{
    private UIInput mInputUsername;
    private UIInput mInputPassword;
    private UIInput mInputConfirmPassword;

    private void Awake()
    {
        mInputUsername = UnityTools.GetComponent<UIInput>(transform, "AnchorCenter/InputUsername");
        mInputPassword = UnityTools.GetComponent<UIInput>(transform, "AnchorCenter/InputPassword");
        mInputConfirmPassword =
            UnityTools.GetComponent<UIInput>(transform, "AnchorCenter/InputConfirmPassword");
    }

    /// <summary>
    /// Runs only from Create's success callback, reusing the values still in the inputs.
    /// </summary>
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
                Singleton<PlayerDataManager>.Instance.OnPlayerData(data);
                GameAnalyticsHelper.CreateUser(data.Accid);
                LoadingHelper.LoadScene(3000);
            }
        });
    }

    public void OnClickButtonRegister()
    {
        // Empty-field and mismatch checks run before any network call, so a failed check only
        // shows a message box.
        if (string.IsNullOrEmpty(mInputUsername.value) || string.IsNullOrEmpty(mInputPassword.value) || string.IsNullOrEmpty(mInputConfirmPassword.value))
        {
            Window<MessageWnd>.Open().SetMessage("提示", "用户名或密码不能为空", EMessageStyle.OK);
            return;
        }

        if (mInputPassword.value != mInputConfirmPassword.value)
        {
            Window<MessageWnd>.Open().SetMessage("提示", "密码不一致", EMessageStyle.OK);
            return;
        }

        GlobalScript.ShowLoadingStart();
        // Create's loading indicator ends in its callback before Login starts its own, so the two
        // never overlap.
        NetworkModule.Instance.Create(mInputUsername.value, mInputPassword.value, (error) =>
        {
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(error))
            {
                Window<ErrorWnd>.Open().SetMessage(error);
            }
            else
            {
                Login();
            }
            
        });
    }

    public void OnClickButtonClose()
    {
        // Closing this window does not itself call the callback the login window passed when it
        // opened this one.
        Window<RegisterWnd>.Close();
    }
}
