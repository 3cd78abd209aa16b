// Stand-in for the EasyTouch plug-in's EasyTouch (touch gestures); not the vendor's code.
// No touches are read here: the host raises a simple tap with RaiseSimpleTap, which gives every
// On_SimpleTap listener a Gesture at that screen point.
using UnityEngine;

public static class EasyTouch
{
	public delegate void SimpleTapHandler(Gesture gesture);

	public static event SimpleTapHandler On_SimpleTap;

	public static void RaiseSimpleTap(Vector2 screenPos)
	{
		SimpleTapHandler handler = On_SimpleTap;
		if (handler != null)
		{
			Gesture gesture = new Gesture();
			gesture.position = screenPos;
			handler(gesture);
		}
	}
}
