using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen mask of the tutorial level (prefab models/UI/GuideSceneMask). It shows the text of
/// the current GuideLevelManager step, points its arrow at the control the step lifts above it, and
/// a tap on the mask runs the next step of the same sequence. It is hidden, not destroyed, between
/// sequences, because GuideLevelManager keeps one mask for the whole level.
/// </summary>
public class GuideSceneMask : MonoBehaviour
{
	public Text guideText;
	public Button maskButton;
	public GameObject guideArrow;

	private string _stepName = string.Empty;
	private int _stepIndex = 0;

	void Awake()
	{
		maskButton.onClick.AddListener(OnClickMask);
	}

	/// <summary>
	/// The texts are R.MenuXmlKey SHOW_BASE_1 to _6, SHOW_CALL_FIGHT_1 to _3, SHOW_REHEALTH_1 and _2
	/// and SHOW_CALL_MISSLE_1 and _2: step index 0 reads text 1, and each step that closes the mask
	/// has no text of its own.
	/// </summary>
	public void SetGuideText(string stepName, int stepIndex)
	{
		_stepName = stepName;
		_stepIndex = stepIndex;
		string key = string.Empty;
		switch (stepName)
		{
		case "ShowBase":
			key = "SHOW_BASE_";
			break;
		case "ShowCallFight":
			key = "SHOW_CALL_FIGHT_";
			break;
		case "ShowRehealth":
			key = "SHOW_REHEALTH_";
			break;
		case "ShowCallMissle":
			key = "SHOW_CALL_MISSLE_";
			break;
		}
		guideText.text = multiLanguageText.instance.Get(key + (stepIndex + 1));
	}

	/// <summary>
	/// A null target shows the text alone; otherwise the arrow is placed on the target.
	/// </summary>
	public void ShowGuideSceneMask(GameObject target)
	{
		gameObject.SetActive(true);
		if (target == null)
		{
			guideArrow.SetActive(false);
		}
		else
		{
			guideArrow.SetActive(true);
			guideArrow.transform.position = target.transform.position;
		}
	}

	public void OnClickMask()
	{
		GuideLevelManager.Instance().OnStepExcute(_stepName, _stepIndex + 1);
	}

	public void CloseSelf()
	{
		gameObject.SetActive(false);
	}
}
