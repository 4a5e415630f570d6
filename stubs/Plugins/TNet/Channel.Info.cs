// Stand-in for TNet (TNet.Channel.Info): one entry of the channel list (TNManager.GetChannelList).
namespace TNet
{
    public partial class Channel
    {
        public class Info
        {
            public int id;
            public string level;
            public ushort players;
            public ushort limit;
            public DataNode data;
        }
    }
}
