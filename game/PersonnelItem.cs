/*
 * Shows one user row with an optional invite button that reports the row's user id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonnelItem : MonoBehaviour {

	public Text userName;
	public Button invitation;

	private string userId;

	/// <summary>
	/// Replaces the invite listener, so a reused row invites once.
	/// </summary>
	public void setInitialize (string userId,string userName,Callback invite,bool isShowButton) { 
		this.userName.text = userName;
		this.userId = userId;
		invitation.gameObject.SetActive (isShowButton);
		invitation.onClick.RemoveAllListeners ();
		if (isShowButton) {
			invitation.onClick.AddListener (() => {
				invite (userId,0);
			});
		}
	}

	/// <summary>
	/// Hides the button but leaves in place any listeners added by the other overload.
	/// </summary>
	public void setInitialize (string userId,string userName) { 
		this.userName.text = userName;
		this.userId = userId;
		invitation.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Only updates the name and id. The invite listener holds the userId given to setInitialize,
	/// not this field.
	/// </summary>
	public void setAttribute (string userId,string userName) {
		this.userName.text = userName;
		this.userId = userId;
	}
}
