// Stand-in for the fog-of-war plug-in's FOWRevealer component; not the vendor's code.
// Holds how far its object reveals the fog (range: inner, outer); no fog is computed or drawn here.
using UnityEngine;

public class FOWRevealer : MonoBehaviour
{
	public Vector2 range;
}
