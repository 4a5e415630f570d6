// Stand-in for TNet (TNet.Target): who gets an RFC. The "Saved" one is also kept by the server for players who
// join the channel later.
namespace TNet
{
    public enum Target
    {
        Others = 2,
        OthersSaved = 3,
    }
}
