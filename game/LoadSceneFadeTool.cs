/*
 * Shows a loading overlay with a scene title and a rotating tip. InitLoadSceneFadeTool picks the
 * title from the current mission and network mode, then activates the overlay. Update changes the
 * tip every noticeChangeTime seconds until CloseSelf hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneFadeTool : MonoBehaviour
{
    public GameObject loadSceneFadeObj;
    public Text sceneNameText;
    public Text loadSceneNoticeText;
    public float noticeChangeTime = 10.0f;

    private bool _isActive = false;
    private float _starTime;

    public void InitLoadSceneFadeTool() {
        _isActive = true;
        // Starting the timer at the full interval makes the first Update show a tip at once.
        _starTime = noticeChangeTime;
        // Mission "CH000XA" gets its own title here and its own single tip in GetNoticeText.
        if (TaskDataManage.instance.Mission != "CH000XA") {
            if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single) {
                sceneNameText.text = multiLanguageText.instance.GetLATName(TaskDataManage.instance.Mission);
            }
            else {
                sceneNameText.text = multiLanguageText.instance.Get("SCENE_TITLE_1");
            }
        }
        else {
            sceneNameText.text = multiLanguageText.instance.Get("SCENE_TITLE_2");            
        }
        loadSceneFadeObj.SetActive(true);
    }

    public void CloseSelf() {
        loadSceneFadeObj.SetActive(false);
        _isActive = false;
    }

    void Update() {
        if (_isActive) {
            // Example with the default of 10: a new tip is chosen about every 10 seconds of frame
            // time.
            if (_starTime >= noticeChangeTime) {
                _starTime = 0;
                // The integer Random.Range excludes its upper bound, giving 0 to 4, which match
                // the five cases below.
                loadSceneNoticeText.text = GetNoticeText(Random.Range(0,5));
            }
            _starTime += Time.deltaTime;            
        }
    }

    public string GetNoticeText(int textNum) {
        if (TaskDataManage.instance.Mission == "CH000XA") {
            return multiLanguageText.instance.Get("SCENE_PROMPT_1");
        }
        switch (textNum){
            case 0:
                return multiLanguageText.instance.Get("SCENE_PROMPT_2");
            case 1:
                return multiLanguageText.instance.Get("SCENE_PROMPT_3");
            case 2:
                return multiLanguageText.instance.Get("SCENE_PROMPT_4");
            case 3:
                return multiLanguageText.instance.Get("SCENE_PROMPT_5");
            case 4:
                return multiLanguageText.instance.Get("SCENE_PROMPT_6");
			default:
				return string.Empty;
        }
    }
}
