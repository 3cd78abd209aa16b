// Stand-in for the A* Pathfinding Project's Path; not the vendor's code.
// A found path: its way points (vectorPath) and whether finding it failed. Claim/Release record who
// keeps hold of the path.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();

		private readonly List<object> _claimedBy = new List<object>();

		public void Claim(object o)
		{
			_claimedBy.Add(o);
		}

		public void Release(object o)
		{
			_claimedBy.Remove(o);
		}
	}
}
