/*
 * Makes the Button on the same GameObject play the audio clip named by playClipName, through
 * musicPlaylist.instance.PlayVoiceByName, on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {

    public string playClipName;

    void Start()
    {
        
        GetComponent<Button>().onClick.AddListener(() => { PlayButtonSound(); });
    }
	public void PlayButtonSound()
    {
        musicPlaylist.instance.PlayVoiceByName(playClipName);
    }
}
