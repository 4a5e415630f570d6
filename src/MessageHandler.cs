/// <summary>
/// Registers the scene, package and player message handlers with the main script.
/// </summary>
public static class MessageHandler
{  // 注册

    public static void Register()
    {
        SceneHandler.RegisterHandler();
        PackageHandler.RegisterHandler();
        PlayerHandler.RegisterHandler();
    }

}
