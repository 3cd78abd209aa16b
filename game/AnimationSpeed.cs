using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
public AnimationClip anim;
public float speedAnim;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Applied every frame, so changes to speedAnim take effect while playing. anim must be a clip
	// on this Animation.
	animation[anim.name].speed = speedAnim;;
	}
}
