/*
 * Toggles the required Light on and off, holding each state for about time seconds by counting
 * down deltaTime frame by frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {

	float timer;
	
	public float time = 0.05f;
	
	void Start () {
		timer = time;
		StartCoroutine("Flicker");
	}
	
	IEnumerator Flicker ()
	{
		while (true) {
			light.enabled = !light.enabled;
			
			do {
				timer -= Time.deltaTime;
				yield return null;
			} while (timer > 0.0F);
			
			timer = time;
		}
	}
	
}
