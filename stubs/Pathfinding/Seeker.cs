// Stand-in for the A* Pathfinding Project's Seeker component; not the vendor's code.
// There is no navigation graph here: StartPath answers at once with the straight line from start to
// end, which the seeker claims until the next path or ReleaseClaimedPath. Seeker is in the global
// namespace, as the game names it without `using Pathfinding` (DamageManager); its path types are in Pathfinding.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	private Path _claimedPath;

	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		ABPath p = new ABPath();
		p.originalStartPoint = start;
		p.vectorPath.Add(start);
		p.vectorPath.Add(end);
		ReleaseClaimedPath();
		_claimedPath = p;
		p.Claim(this);
		if (callback != null)
		{
			callback(p);
		}
		return p;
	}

	public void ReleaseClaimedPath()
	{
		if (_claimedPath != null)
		{
			_claimedPath.Release(this);
			_claimedPath = null;
		}
	}
}
