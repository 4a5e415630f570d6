// Stand-in for PathologicalGames PoolManager (PathologicalGames.PoolManager): the spawn pools by name.
namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
