/*
 * Fills one row of a ranking list: InitPlayerInfo writes another player's position, movement, name
 * and points, while UpdatePlayerInfo rebuilds the local player's row from the user-score record
 * held by DataManger. Both paths share SetSortNumber and SetRaiseOrFallIconAndText, so a position
 * of 0 shows as "50+" and the movement icon is chosen by sign. When isAlwaysShow is set, Awake
 * marks the row as the local player's before any data arrives. UpdatePlayerInfo also stores the
 * last seen rank level per user name in PlayerPrefs to decide whether to play the level-up effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankObj : MonoBehaviour
{
	public bool isAlwaysShow;
	public Text rankSortNumberText;
	public Text raiseFallNumberText;
	public Image raiseFallNumberIcon;
	public Image rankLevelIcon;
	public Text PlayerNameText;
	public Text rankPointText;

	public Text recordText_Sub;

	public GameObject ownerFlash;
	public GameObject recordTextObj;
	/// <summary>
	/// Indexed by the sign of the movement: 0 for no change, 1 for a rise, 2 for a fall, so at
	/// least three sprites are needed.
	/// </summary>
	public Sprite[] raiseIcon;

	void Awake ()
	{
		if (isAlwaysShow) {
			PlayerNameText.text = YaHooNetworkManager.instance.UserName;
			recordTextObj.SetActive (true);
			ownerFlash.SetActive (true);
		}
	}

	public void InitPlayerInfo(int sortNumber, int raiseNumber, string playerName,  int rankPoint)
	{
		rankSortNumberText.text = SetSortNumber (sortNumber);
		SetRaiseOrFallIconAndText (raiseNumber);

		PlayerNameText.text = playerName;
		rankPointText.text = rankPoint.ToString();

		// The highlight is set on or off on every call, so a reused row drops a highlight left
		// over from a previous player.
		if(playerName == YaHooNetworkManager.instance.UserName)
			ownerFlash.SetActive (true);
		else
			ownerFlash.SetActive (false);

		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive (true);
		}
	}

	public string SetSortNumber(int sortNum)
	{
		if (sortNum == 0)
			return "50+";

		return sortNum.ToString ();
	}

	public void SetRaiseOrFallIconAndText(int raiseNumber)
	{
		if (raiseNumber > 0) {
			raiseFallNumberText.text = raiseNumber.ToString ();
			raiseFallNumberIcon.sprite = raiseIcon [1];
		} else if (raiseNumber < 0) {
			// Falls are shown as a magnitude next to the fall icon, e.g. -3 displays 3.
			raiseFallNumberText.text = (0 - raiseNumber).ToString ();
			raiseFallNumberIcon.sprite = raiseIcon [2];
		} else {
			raiseFallNumberText.text = raiseNumber.ToString ();
			raiseFallNumberIcon.sprite = raiseIcon [0];
		}
	}

	// RankIndex 0 = 本周排位, 2 = 全球排位
	public void UpdatePlayerInfo(int rankIndex)
	{
		NetworkDataManagement.UserScore _t_userScore = (NetworkDataManagement.UserScore)DataManger.instance.getData (string.Empty, UnitDataType.DATA_USER_SCORE);

		// The total is the sum of victories, failures and escapes, e.g. 5 + 3 + 1 shows 9.
		recordText_Sub.text = "总场次：" + (_t_userScore.victory + _t_userScore.failure + _t_userScore.escape)+
							" -- 胜：" + _t_userScore.victory + " - 负：" + _t_userScore.failure + 
							" - 逃：" + _t_userScore.escape;
		switch (rankIndex) {
		case GameConstDefine.RANK_LIST_SELECT_TYPE_RANK:
			rankSortNumberText.text = SetSortNumber (_t_userScore.ranking);
			SetRaiseOrFallIconAndText (_t_userScore.Floating);
			UIRankList.instance.HeighLightWeekRankLevel (_t_userScore.Rank);
			// The stored rank for this user name is compared with the new one; a first visit only
			// stores it, so the effect plays only on a later change.
			if (PlayerPrefs.HasKey (YaHooNetworkManager.instance.UserName)) {
				if (!PlayerPrefs.GetString (YaHooNetworkManager.instance.UserName).Equals (_t_userScore.Rank)) {
					UIRankList.instance.ShowRankLevelUpEffect (true);
					PlayerPrefs.SetString (YaHooNetworkManager.instance.UserName, _t_userScore.Rank);
					PlayerPrefs.Save ();
				}
			} else {
				PlayerPrefs.SetString (YaHooNetworkManager.instance.UserName, _t_userScore.Rank);
				PlayerPrefs.Save ();
			}
			break;
		case GameConstDefine.RANK_LIST_SELECT_TYPE_TOTAL:
			rankSortNumberText.text = SetSortNumber (_t_userScore.rankingAll);
			SetRaiseOrFallIconAndText (_t_userScore.FloatingAll);
			break;
		}


		rankPointText.text = _t_userScore.Score.ToString ();
	}

	public void HiddenSelf()
	{
		gameObject.SetActive (false);
	}
}
