using ProtoBuf;

/// <summary>
/// 像 int 一样使用的协议数值 (货币, 属性); 在协议里是只含一个 int 的消息
/// </summary>
[ProtoContract]
public struct SmartInt
{
    [ProtoMember(1)]
    private int mValue;

    public static implicit operator int(SmartInt value)
    {
        return value.mValue;
    }

    public static implicit operator SmartInt(int value)
    {
        SmartInt result = new SmartInt();
        result.mValue = value;
        return result;
    }

    public override string ToString()
    {
        return mValue.ToString();
    }
}
