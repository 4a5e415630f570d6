using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the example does, against one game server stand-in on 127.0.0.1:4001 for the whole run,
/// and drives it through its windows.
/// </summary>
public static class GameStart
{
    private static GameServer sServer;

    /// <summary>The game server stand-in of the run (for what the server starts, such as its notices).</summary>
    public static GameServer Server
    {
        get { return sServer; }
    }

    public static void Boot(string streamingAssets = null)
    {
        if (sServer == null)
        {
            GameServer server = new GameServer();
            server.Start(4001);
            sServer = server;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid());
            Directory.CreateDirectory(Application.persistentDataPath);
        }
        GameBoot.Start(streamingAssets);
    }

    /// <summary>Frames until the window is open.</summary>
    public static T Wait<T>() where T : BaseWindow
    {
        Assert.True(GameBoot.Wait(typeof(T).Name), typeof(T).Name + " did not open; open: " + GameBoot.Show());
        return (T)GameBoot.Window(typeof(T).Name);
    }

    /// <summary>Registers a new account through the login and register windows; ends in the lobby.</summary>
    public static InGameMainWnd SignUp(string name)
    {
        Boot();
        Wait<LoginWnd>();
        GameBoot.Click("LoginWnd", "OnClickButtonRegister");
        Wait<RegisterWnd>();
        GameBoot.Type("RegisterWnd", "AnchorCenter/InputUsername", name, false);
        GameBoot.Type("RegisterWnd", "AnchorCenter/InputPassword", "secret", false);
        GameBoot.Type("RegisterWnd", "AnchorCenter/InputConfirmPassword", "secret", false);
        GameBoot.Click("RegisterWnd", "OnClickButtonRegister");
        return Wait<InGameMainWnd>();
    }
}
