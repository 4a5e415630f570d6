// Stand-in for TNet (TNet.Player): a client connected to the channel server, with the id the server gave it
// and the data it set (TNManager.SetPlayerData).
namespace TNet
{
    public class Player
    {
        public int id;
        public DataNode dataNode = new DataNode();

        public T Get<T>(string path)
        {
            return dataNode.GetChild<T>(path);
        }
    }
}
