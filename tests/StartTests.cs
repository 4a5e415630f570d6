/*
 * Drives the game from boot through the login window to the lobby using the GameStart and GameBoot
 * helpers, then checks window labels, player data and saved preferences. Each step that acts on a
 * window follows a Wait for that window, because Type and Click address windows by name. Dispose
 * resets the shared engine state after every test.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The start: boot to the login window, register and log in to the lobby, refused logins.
/// </summary>
public class StartTests : IDisposable
{
    public void Dispose()
    {
        // xUnit calls Dispose after each test, so every test starts from a fresh engine loop.
        EngineLoop.Reset();
    }

    private static string Label(BaseWindow window, string path)
    {
        // Transform.Find returns null for a wrong path, so a bad path throws here instead of
        // failing an assertion.
        return window.transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void BootOpensTheLoginWindow()
    {
        GameStart.Boot();
        GameStart.Wait<LoginWnd>();
        Assert.True(NetworkModule.Instance.Connected);
    }

    [Fact]
    public void RegisterReachesTheLobbyAndTheSameLoginWorksAfterARestart()
    {
        InGameMainWnd lobby = GameStart.SignUp("starter");
        // a new player is given a random name, which the lobby shows
        EngineLoop.RunUntil(() => !string.IsNullOrEmpty(Singleton<PlayerDataManager>.Instance.Data.Name), 1000);
        string name = Singleton<PlayerDataManager>.Instance.Data.Name;
        Assert.Equal(name, lobby.transform.Find("AnchorBottom/InputName").GetComponent<UIInput>().value);
        Assert.Equal("1000", Label(lobby, "AnchorTopLeft/ButtonGold/LabelGold"));
        Assert.Equal("100", Label(lobby, "AnchorTopLeft/ButtonGem/LabelGem"));

        // A second boot without a reset acts as a restart while PlayerPrefs persist.
        GameStart.Boot();
        GameStart.Wait<LoginWnd>();
        // No user name is typed, so this login relies on the name kept from the sign-up.
        GameBoot.Type("LoginWnd", "AnchorCenter/InputPassword", "secret", false);
        GameBoot.Click("LoginWnd", "OnClickButtonLogin");
        GameStart.Wait<InGameMainWnd>();
        Assert.Equal(name, Singleton<PlayerDataManager>.Instance.Data.Name);
        // the login keeps the user name for the next start, never the password
        Assert.Equal("starter", PlayerPrefs.GetString("Username"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("Password"));
    }

    [Fact]
    public void TheSignInSdkBuildLogsInThroughItsLoginWindowToTheLobby()
    {
        GameStart.Boot(System.IO.Path.Combine(Application.dataPath, "..", "example", "sdk"));
        try
        {
            GameStart.Wait<LoginSDKWnd>();
            GameBoot.Click("LoginSDKWnd", "OnClickButtonLogin");
            GameStart.Wait<InGameMainWnd>();
            Assert.True(Singleton<PlayerDataManager>.Instance.Data.Accid > 0);

            // the same settings saved with CRLF line ends and a comment line
            string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
            // Only the comment line and CRLF line ends differ, and the test checks that the SDK
            // login window still opens.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "config.properties"), "# sign-in build\r\nChannel=Main\r\nAddSDK=true\r\nVersion=1.0.1\r\n");
            GameStart.Boot(folder);
            GameStart.Wait<LoginSDKWnd>();
        }
        finally
        {
            // Booting from a folder moves streamingAssetsPath, so it is restored for later tests.
            Application.streamingAssetsPath = System.IO.Path.Combine(Application.dataPath, "StreamingAssets");
        }
    }

    [Fact]
    public void RefusedLoginsShowTheirMessage()
    {
        GameStart.SignUp("refused");
        GameStart.Boot();
        GameStart.Wait<LoginWnd>();
        GameBoot.Type("LoginWnd", "AnchorCenter/InputPassword", "", false);
        GameBoot.Click("LoginWnd", "OnClickButtonLogin");
        // An empty password is refused with a MessageWnd, whose content label carries the message.
        Assert.Equal("用户名或密码不能为空", Label(GameStart.Wait<MessageWnd>(), "AnchorCenter/LabelContent"));

        // The message must be confirmed before the login window is used again.
        GameBoot.Click("MessageWnd", "OnClickButtonConfirm");
        GameBoot.Type("LoginWnd", "AnchorCenter/InputPassword", "wrong", false);
        GameBoot.Click("LoginWnd", "OnClickButtonLogin");
        GameStart.Wait<ErrorWnd>();
        Assert.Null(GameBoot.Window("InGameMainWnd"));
    }
}
