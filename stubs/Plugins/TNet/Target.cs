// Stand-in for TNet (TNet.Target): who gets an RFC: every client of the channel (the sender's at once), or the
// others. The "Saved" one is also kept by the server for players who join the channel later.
namespace TNet
{
    public enum Target
    {
        All = 0,
        Others = 2,
        OthersSaved = 3,
    }
}
