/// <summary>
/// 协议消息标记: 每个可收发的 protobuf 消息都实现它 (Request&lt;T&gt; 和 Register&lt;T&gt; 的约束)
/// </summary>
public interface ICommand
{
}
