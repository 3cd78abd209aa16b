// Stand-in for the fog-of-war plug-in's FOWRenderers component; not the vendor's code.
// No fog is computed here, so nothing is hidden by it: isVisible is always true and Rebuild has no
// renderer list to gather.
using UnityEngine;

public class FOWRenderers : MonoBehaviour
{
	public bool isVisible
	{
		get { return true; }
	}

	public void Rebuild()
	{
	}
}
