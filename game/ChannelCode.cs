/*
 * Publishes the component as the static instance in Start, alongside public ChannlName and
 * bundleVersion strings.
 */
using UnityEngine;
using LitJson;
public class ChannelCode : MonoBehaviour {

    public static ChannelCode instance;
    public string ChannlName;

    public string bundleVersion;
	// Use this for initialization
	public void Start () {
        instance = this;
	}
	
}
