// Stand-in for the PoolManager plug-in's PoolManager (Path-o-logical Games); not the vendor's code.
// Holds every SpawnPool by name; a pool asked for by a name that has none yet is made on the spot.
namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
}
