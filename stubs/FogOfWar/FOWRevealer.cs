// Stand-in for the fog-of-war plug-in's FOWRevealer component; not the vendor's code.
// How far its object reveals the fog while enabled (range: inner, outer; the plug-in's default
// 2, 30); FOWRenderers reads it. Nothing is drawn here.
using UnityEngine;

public class FOWRevealer : MonoBehaviour
{
	public Vector2 range = new Vector2(2f, 30f);
}
