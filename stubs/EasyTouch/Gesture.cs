// Stand-in for the EasyTouch plug-in's Gesture (what one gesture did); not the vendor's code.
// Holds the screen point of the gesture.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
}
