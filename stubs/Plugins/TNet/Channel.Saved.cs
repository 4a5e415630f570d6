// Stand-in for TNet (a channel's saved messages): an object made by TNManager.Instantiate (with its prefab
// path) or an RFC sent to a "Saved" target (no path), which the server keeps for players who join later.
namespace TNet
{
    public partial class Channel
    {
        internal class Saved
        {
            public uint uid;
            public int ownerID;
            public bool persistent;
            public string func;
            public string path;
            public object[] args;
        }
    }
}
