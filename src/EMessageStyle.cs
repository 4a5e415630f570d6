/// <summary>
/// 消息框按钮样式
/// </summary>
public enum EMessageStyle
{
    /// <summary>
    /// 确定和取消
    /// </summary>
    OK_CANCEL,
    /// <summary>
    /// 只有确定
    /// </summary>
    OK,
    /// <summary>
    /// 只有取消
    /// </summary>
    CANCLE,
}
