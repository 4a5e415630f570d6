// Stand-in for TNet (TNet.Channel): a channel of the in-process server (GameServer): its players and host,
// level, player limit and data, and the objects and saved RFCs that players who join later get.
namespace TNet
{
    public partial class Channel
    {
        public int id;
        public string level;
        public bool persistent;
        public int playerLimit;
        public DataNode data = new DataNode();
        public List<Player> players = new List<Player>();
        public Player host;
        internal List<Saved> saved = new List<Saved>();
    }
}
