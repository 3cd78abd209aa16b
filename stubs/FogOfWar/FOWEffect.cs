// Stand-in for the fog-of-war plug-in's FOWEffect camera component; not the vendor's code.
// Holds the fog colours; nothing is drawn here.
using UnityEngine;

public class FOWEffect : MonoBehaviour
{
	public Color unexploredColor;
	public Color exploredColor;
}
