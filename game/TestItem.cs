/*
 * Fills in one list row with a label and three optional buttons. setInitialize sets the text and
 * visibility and binds each button to a callback. setAttribute later changes the same values
 * without touching the listeners. The listeners read this.itemId and this.layer when clicked, so a
 * setAttribute call changes what already-bound buttons pass to their callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestItem : MonoBehaviour {

	public Text itemText;
	public Button invitation;
    public Button completeButton;
    public Button DowloadButton;
    public Text DowloadButtonText;

    string itemId;
    int layer;
	
	public void setInitialize(string itemId,int layer,string DowloadButtonText,Callback invite,CallBackSingle complete,CallBackSingle Dowload,bool isShowButton, bool isShowCompleteButton,bool isShowDowloadButton)
	{
		itemText.text = itemId;

        this.itemId = itemId;
        this.layer = layer;
        this.DowloadButtonText.text = DowloadButtonText;
        DowloadButton.gameObject.SetActive(isShowDowloadButton);
        // AddListener adds rather than replaces, so each further setInitialize call adds another
        // callback to each button.
        DowloadButton.onClick.AddListener(() => { Dowload(this.itemId); });

        invitation.gameObject.SetActive(isShowButton);
        // The invite callback gets both the id and the layer, while the complete and download
        // callbacks get only the id.
        invitation.onClick.AddListener(() => { invite(this.itemId, this.layer); });

        completeButton.gameObject.SetActive(isShowCompleteButton);
        completeButton.onClick.AddListener(() => { complete(this.itemId); });

       
	}

    public void setAttribute(string itemId, int layer, string DowloadButtonText,bool isShowButton, bool isShowCompleteButton,bool isShowDowloadButton)
    {
        itemText.text = itemId;

        this.itemId = itemId;
        this.layer = layer;

        this.DowloadButtonText.text = DowloadButtonText;
        invitation.gameObject.SetActive(isShowButton);
        completeButton.gameObject.SetActive(isShowCompleteButton);
        DowloadButton.gameObject.SetActive(isShowDowloadButton);
    }

    
}
