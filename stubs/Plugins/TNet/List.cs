// Stand-in for TNet (TNet.List<T>): TNet's own list type, which the game names when it imports TNet (channel
// lists, players); here it is the standard generic list.
namespace TNet
{
    public class List<T> : System.Collections.Generic.List<T>
    {
    }
}
