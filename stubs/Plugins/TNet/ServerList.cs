// Stand-in for TNet (TNet.ServerList): the servers a lobby client knows of, by address. Nothing here
// announces servers (the channel server runs in this process), so it stays empty.
namespace TNet
{
    public class ServerList
    {
        public List<string> list = new List<string>();

        public void Clear()
        {
            list.Clear();
        }
    }
}
