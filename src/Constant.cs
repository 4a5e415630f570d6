/// <summary>
/// 常量: 服务器环境与登录服务器地址
/// </summary>
public static class Constant
{
    /// <summary>
    /// 服务器环境, 由 MainScript.ServerEnv 选择
    /// </summary>
    public enum ServerEnv
    {
        /// <summary>
        /// 本机服务器
        /// </summary>
        Local = 0,
        /// <summary>
        /// 测试服
        /// </summary>
        Test = 1,
        /// <summary>
        /// 正式服
        /// </summary>
        Release = 2,
    }

    /// <summary>
    /// 登录服务器地址 (端口 4001), 按当前环境; 测试服和正式服为占位地址
    /// </summary>
    public static string LOGIN_ADDR
    {
        get
        {
            switch (MainScript.Instance.ServerEnv)
            {
                case ServerEnv.Test:
                    return "192.0.2.10";
                case ServerEnv.Release:
                    return "203.0.113.10";
                default:
                    return "127.0.0.1";
            }
        }
    }
}
