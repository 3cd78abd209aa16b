using UnityEngine;

public class FlashLight : MonoBehaviour {
	public float LightMult = 2;
	
	// Update is called once per frame
	void Update () {
		
		if(light == null)
			return;
				
		// Fades by LightMult per second. At 2, an intensity of 1 drains in half a second.
		light.intensity -= LightMult*Time.deltaTime;
		}
	
}
