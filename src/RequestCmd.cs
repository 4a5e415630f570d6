/// <summary>
/// 可发送 (或被服务器推送) 的命令的基类. 不是 protobuf contract, 没有序列化成员:
/// 命令按运行时类型序列化, 各子类自己是 contract.
/// </summary>
public class RequestCmd
{
}
