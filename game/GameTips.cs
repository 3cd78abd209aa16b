/*
 * Shows a series of tip images about three seconds after the scene starts, pausing the game while
 * they are visible. Update counts up to that threshold and then starts WaitTime. After 2 more
 * seconds, WaitTime shows the mask and image, sets timeScale to 0 and calls NextTip for the first
 * tip. Each further NextTip call shows the next sprite and its text. After the last one, it
 * restores the time scale and destroys the mask, the image and this component.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameTips : MonoBehaviour
{
	public Sprite[] gameTips;

	public Image gameTipsImage;

	public GameObject mask;

	public Text text_Name;

	public Text text_Instruction;

	public Text touchText;

	private int _indexTips;

	private float _timeScale;

	private float _startTime;

	private bool _showTips;

	private static string _tip1_Name = "Group select";

	private static string _tip2_Name = "Move units";

	private static string _tip3_Name = "Capture Oilrig";

	private static string _tip4_Name = "Regeneration";

	private static string _tip1 = "Two fingers touch and separate display a frame been select group.";

	private static string _tip2 = "Selected your units and touch you want move to a destination.";

	private static string _tip3 = "When units without fighting, your order units close to oilrig stand fast 30 second then you could capture this oilrig.using oil can produce a unit.";

	private static string _tip4 = "When unit without fighting and standing then unit of health will be regenerating.";

	private void Awake()
	{
		this._timeScale = Time.timeScale;
		// _startTime acts as an elapsed-time counter. Because it starts from Time.time, a scene
		// loaded more than 3 seconds after launch starts the tips at once instead of counting
		// down.
		this._startTime = Time.time;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// WaitTime sets _showTips, so the coroutine starts only once.
		if (this._startTime >= 3f && !this._showTips)
		{
			this._startTime = 0f;
			base.StartCoroutine(this.WaitTime(2f));
		}
		else if (this._startTime < 3f && !this._showTips)
		{
			this._startTime += Time.deltaTime;
		}
	}

	public void NextTip()
	{
		if (this._indexTips >= this.gameTips.Length)
		{
			this.mask.SetActive(false);
			this.gameTipsImage.gameObject.SetActive(false);
			Time.timeScale = this._timeScale;
			UnityEngine.Object.Destroy(this.mask);
			UnityEngine.Object.Destroy(this.gameTipsImage.gameObject);
			UnityEngine.Object.Destroy(this);
			return;
		}
		this.gameTipsImage.sprite = this.gameTips[this._indexTips];
		// Only indices 0 to 3 have texts; with more than four sprites, later tips keep the
		// previous text.
		switch (this._indexTips)
		{
		case 0:
			this.text_Name.text = GameTips._tip1_Name;
			this.text_Instruction.text = GameTips._tip1;
			break;
		case 1:
			this.text_Name.text = GameTips._tip2_Name;
			this.text_Instruction.text = GameTips._tip2;
			break;
		case 2:
			this.text_Name.text = GameTips._tip3_Name;
			this.text_Instruction.text = GameTips._tip3;
			break;
		case 3:
			this.text_Name.text = GameTips._tip4_Name;
			this.text_Instruction.text = GameTips._tip4;
			break;
		}
		this._indexTips++;
		// The counter shows tips seen over the total; for example, with four sprites it reads
		// "Skip...(1/4)" after the first tip.
		this.touchText.text = string.Concat(new object[]
		{
			"Skip...(",
			this._indexTips,
			"/",
			this.gameTips.Length,
			")"
		});
	}

	private IEnumerator WaitTime(float t)
	{
		this._showTips = true;
		yield return new WaitForSeconds(t);
		this.mask.SetActive(true);
		this.gameTipsImage.gameObject.SetActive(true);
		Time.timeScale = 0f;
		this.NextTip();
		yield break;
	}
}
