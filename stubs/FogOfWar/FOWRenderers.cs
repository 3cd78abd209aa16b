// Stand-in for the fog-of-war plug-in's FOWRenderers component; not the vendor's code.
// Its object is visible while an enabled FOWRevealer in an active object has it within its range
// (the outer radius, range.y, on the ground plane). Nothing is drawn, so Rebuild has no renderer
// list to gather.
using UnityEngine;

public class FOWRenderers : MonoBehaviour
{
	public bool isVisible
	{
		get
		{
			foreach (FOWRevealer revealer in FindObjectsOfType<FOWRevealer>())
			{
				Vector3 d = revealer.transform.position - transform.position;
				d.y = 0f;
				if (revealer.enabled && d.magnitude <= revealer.range.y)
					return true;
			}
			return false;
		}
	}

	public void Rebuild()
	{
	}
}
