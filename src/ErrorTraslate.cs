using System.ComponentModel;
using ProtoBuf;

/// <summary>
/// 错误码翻译
/// </summary>
[ProtoContract]
public class ErrorTraslate
{
    /// <summary>
    /// 错误ID
    /// </summary>
    [ProtoMember(1)]
    [Description("错误ID")]
    public int ID;
    /// <summary>
    /// 中文翻译
    /// </summary>
    [ProtoMember(2)]
    [Description("中文翻译")]
    public string Chinese;
}
