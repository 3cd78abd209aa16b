using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby tutorial's arrow and hint layer (GuideManager.heighLightMaskPref). GuideManager builds
/// it once and reuses it for every step and tutorial, so CloseSelf only hides it and placing the
/// arrow shows it again. The step itself is ended by the highlighted button, not by this layer.
/// </summary>
public class GuideUIEffect : MonoBehaviour
{
	public Text guideText;
	public GameObject guideArrow;

	public void SetArrowPostiton(Vector3 position)
	{
		gameObject.SetActive(true);
		guideArrow.transform.position = position;
	}

	/// <summary>
	/// Tutorials A to G read the R.MenuXmlKey texts UNIT_UNLOCK, SELL_UNLOCK, EQUIPMENT_UNIT,
	/// UNIT_ATTRIBUTE_LEVELUP, DELETE_EQUIPMENT_UNIT, RE_EQUIPMENT_UNIT (numbered from 1 for step
	/// index 0) and JOIN_BATTLE, the one-step tutorial G.
	/// </summary>
	public void SetGuideText(string guideID, int stepIndex)
	{
		string key = string.Empty;
		switch (guideID)
		{
		case "A":
			key = "UNIT_UNLOCK_";
			break;
		case "B":
			key = "SELL_UNLOCK_";
			break;
		case "C":
			key = "EQUIPMENT_UNIT_";
			break;
		case "D":
			key = "UNIT_ATTRIBUTE_LEVELUP_";
			break;
		case "E":
			key = "DELETE_EQUIPMENT_UNIT_";
			break;
		case "F":
			key = "RE_EQUIPMENT_UNIT_";
			break;
		case "G":
			guideText.text = multiLanguageText.instance.Get("JOIN_BATTLE");
			return;
		}
		guideText.text = multiLanguageText.instance.Get(key + (stepIndex + 1));
	}

	public void CloseSelf()
	{
		gameObject.SetActive(false);
	}
}
