/*
 * Scrolls the renderer's main texture offset along one axis by speed per second, resetting that
 * axis to 0 at 1. A negative speed never reaches 1, so it never resets.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour {
public float speed;
public Direction direction;
private Vector2 offset;

	
	// Update is called once per frame
	void Update () {
		
		if (direction == Direction.Vertical)
		{
			offset.y += this.speed * Time.deltaTime;
			if (offset.y >= 1)
				offset.y = 0;
		}
		else if (direction == Direction.Horizontal)
		{
			offset.x += this.speed * Time.deltaTime;
			if (offset.x >= 1)
				offset.x = 0;
		}
		
		renderer.material.mainTextureOffset = offset;
	}
	
	
	public enum Direction
	{
		Vertical , Horizontal
	}
}
