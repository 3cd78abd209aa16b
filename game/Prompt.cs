/*
 * Drives one reusable dialog with a title, body, confirm button, loading indicator and progress
 * bar. restore shows the dialog blank and clears all confirm listeners. The setPrompt overloads
 * then fill it, one with a keyed callback and one with visibility flags. Both overloads only add
 * listeners, so calling restore between prompts keeps a click from also firing earlier handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Prompt:MonoBehaviour
{
    public Text titleText;
    public Text tipText;
    public Button confirmBut;
    public Scrollbar scrollbar;
    public GameObject loading;
    public ProcessBarTool ProgressBar;
    public Text confirmButtonText;
    
    private string key; 
    
    public void restore()
    {
        confirmButtonText.text = multiLanguageText.instance.Get("MENU_CONTINUE");
        gameObject.SetActive(true);
        titleText.text = string.Empty;
        tipText.text = string.Empty;
        confirmBut.onClick.RemoveAllListeners();
        confirmBut.gameObject.SetActive(false);
        loading.SetActive (false);
        ProgressBar.gameObject.SetActive(false);
        isShowScrollbar ();
    }
    
    public void setPrompt(string key,string title,string body,CallBackSingle callBack)
    {
		loading.SetActive (false);
		gameObject.SetActive(true);
		confirmBut.gameObject.SetActive(true);
		ProgressBar.gameObject.SetActive(false);
		titleText.text = title;
		tipText.text = body;
		this.key = key;
        confirmBut.onClick.AddListener(delegate 
        {
            // Uses the key argument captured here, not the key field, and then hides the dialog.
            callBack(key);
            gameObject.SetActive(false);
        });
    }
    
    public void setPrompt(string title,string body,bool isShowLoading,bool isShowButton,bool isShowProgressBar)
    {
        titleText.text = title;
        tipText.text = body;
        confirmBut.gameObject.SetActive(isShowButton);
        loading.SetActive (isShowLoading);
		ProgressBar.gameObject.SetActive(isShowProgressBar);
        // When the button is shown, pressing it only hides the dialog.
        if (isShowButton) 
        {
            confirmBut.onClick.AddListener (delegate 
            {
                gameObject.SetActive(false);
            });
        }
    }
    
    public void SetProgressBar(float Progress)
    {
        ProgressBar.SetSliderValue (Progress,false);
    }
    
    
    private void isShowScrollbar()
    {
        // A scrollbar size below 1 means the content is larger than the visible area, so the bar
        // is shown only then.
        if (scrollbar.size < 1) 
        {
            scrollbar.gameObject.SetActive(true);
        }
        else 
        {
            scrollbar.gameObject.SetActive(false);
        }
    }
}
