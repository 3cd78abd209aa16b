/*
 * Shows an animated quest description panel. PlayAnimationFront fills in the quest text, activates
 * the object, fires the Front trigger and, after half a second, freezes game time.
 * PlayAnimationBack restores the time scale saved in Awake, fires Back and, after half a second,
 * hides the panel and passes the stored quest ID to the quest log. Front must run before Back so
 * that ID is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestDialogAnim : MonoBehaviour {

    public Text QuestFadeText;
    public Text ContinueButtonText;

    Animator _myAnimator;
    private float _timeScale;

    private string _waitSetupQuestID = string.Empty;
    
    void Awake()
    {
        _myAnimator = GetComponent<Animator>();
        _timeScale = Time.timeScale;
        ContinueButtonText.text = multiLanguageText.instance.Get("MENU_CONTINUE");
    }

    public void SetText(string fadeText)
    {
        QuestFadeText.text = fadeText;
    }

    public void PlayAnimationFront(string questID)
    {
        // T998 and T999 take their text from the guide level manager; every other ID uses the
        // localized describe text.
        if (questID == "T998" || questID == "T999")
        {
            SetText(GuideLevelManager.Instance().GetGuideLevelQuestText(questID));
        }
        else
        {
            SetText(multiLanguageText.instance.GetLATDescribe(questID));
        }

        _waitSetupQuestID = questID;

        gameObject.SetActive(true);
        _myAnimator.SetTrigger("Front");
        StartCoroutine(WaitAnimOver(0.5f, true));
    }

    public void PlayAnimationBack()
    {
        // Restored before waiting because WaitForSeconds counts scaled time, so at a time scale of
        // zero the coroutine would never resume.
        Time.timeScale = _timeScale;
        _myAnimator.SetTrigger("Back");
        StartCoroutine(WaitAnimOver(0.5f, false));
    }


    IEnumerator WaitAnimOver(float t, bool isPause)
    {
        yield return new WaitForSeconds(t);
        if (isPause)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            gameObject.SetActive(false);
            QuestLogManager.instance.SetupQuest(_waitSetupQuestID);
            Debug.Log("激活任务吧");
        }
    }
}
