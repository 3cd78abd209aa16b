// Stand-in for the A* Pathfinding Project's RVOController component (local avoidance); not the vendor's code.
// There are no other agents to avoid: Move moves the transform by velocity * Time.deltaTime and turns it
// toward the way it goes at rotationSpeed; a locked or disabled controller stays put.
using UnityEngine;

namespace Pathfinding.RVO
{
	public class RVOController : MonoBehaviour
	{
		public float maxSpeed = 10f;
		public float rotationSpeed = 10f;
		public bool locked;

		public void Move(Vector3 velocity)
		{
			if (!enabled || locked)
			{
				return;
			}
			Transform t = transform;
			t.position += velocity * Time.deltaTime;
			if (velocity.sqrMagnitude > 0f)
			{
				t.rotation = Quaternion.Lerp(t.rotation, Quaternion.LookRotation(velocity), rotationSpeed * Time.deltaTime);
			}
		}
	}
}
