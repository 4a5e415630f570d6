// Stand-in for TNet (TNet.TNEvents): the callback types of TNManager's event slots.
namespace TNet
{
    public class TNEvents
    {
        public delegate void OnConnect(bool success, string message);
        public delegate void OnJoinChannel(int channelID, bool success, string message);
        public delegate void OnLeaveChannel(int channelID);
        public delegate void OnLoadLevel(int channelID, string levelName);
        public delegate void OnPlayerJoin(int channelID, Player p);
        public delegate void OnPlayerLeave(int channelID, Player p);
        public delegate void OnHostChanged(Channel ch);
        public delegate void OnSetChannelData(Channel ch, string path, DataNode node);
        public delegate void OnSetPlayerData(Player p, string path, DataNode node);
    }
}
