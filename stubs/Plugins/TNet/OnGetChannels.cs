// Stand-in for TNet (TNet.OnGetChannels): the callback of TNManager.GetChannelList.
namespace TNet
{
    public delegate void OnGetChannels(List<Channel.Info> list);
}
