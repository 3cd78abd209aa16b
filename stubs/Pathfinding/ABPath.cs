// Stand-in for the A* Pathfinding Project's ABPath (a path from one point to another); not the vendor's code.
using UnityEngine;

namespace Pathfinding
{
	public class ABPath : Path
	{
		public Vector3 originalStartPoint;
	}
}
