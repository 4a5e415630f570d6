namespace Data
{
    /// <summary>
    /// 事件类型; the values are the EventData ProtoInclude tags.
    /// </summary>
    public enum EEvent
    {
        PlayEffect = 1,
        SetDirection = 4,
        PlaySound = 13,
    }
}
