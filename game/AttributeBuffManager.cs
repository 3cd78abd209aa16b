using UnityEngine;

public class AttributeBuffManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	public void AddBuffToGameObject(AttributeBuffType ab,GameObject g)
	{

	}
}
