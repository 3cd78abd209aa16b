/*
 * Keeps an ordered list of string-array steps under one guide ID; an index at or past the end
 * yields null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideClass {

	public string guideID = string.Empty;
	public List<string[]> guideStepList = new List<string[]>();


	public void AddGuideStep (string[] step) {
		guideStepList.Add(step);
	}

	public string[] GetGuidStepInfoByIndex (int stepIndex) {
		if (stepIndex < guideStepList.Count) {
			return guideStepList[stepIndex];
		}
		return null;
	}

}
