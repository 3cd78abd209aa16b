/*
 * Builds a score card with one row per player slot when CreateFriendEvent is raised, then counts
 * points per player ID. Each row holds a name Text and a score Text. _playerList maps the full ID
 * to the score Text, and _playerScore holds the count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreCardUI : MonoBehaviour {
	public static ScoreCardUI instance;
	public GameObject scoreCardPref;

	Dictionary<string, Text> _playerList = new Dictionary<string, Text>();
	Dictionary<string, int> _playerScore = new Dictionary<string, int>();

	// Use this for initialization
	void Awake () {
		instance = this;
		YaHooNetworkManager.instance.CreateFriendEvent += CreateNameText;
	}
	void Start (){

	}

    public void CreateNameText(object key, object place) {
        Dictionary<int, string> surplusList = place as Dictionary<int, string>;
        // Grows the panel by 20 units for each pair of players; integer division means 5 players
        // add 40.
        GetComponent<RectTransform>().sizeDelta += new Vector2(0f, 20 * (surplusList.Count / 2));

		for (int i = 0; i < 6; ++i) 
		{
			if (surplusList.ContainsKey(i))
			{
				GameObject t_object = UIGeneratorControll.temp.AddChild(this.gameObject, scoreCardPref);
				string _ID = surplusList[i];
				// The name shown drops the ID's first six characters, but both dictionaries keep
				// the full ID.
				_ID = _ID.Substring(6, _ID.Length - 6);
				Text[] t_text = t_object.GetComponentsInChildren<Text>();
				t_text[0].text = _ID;
				t_text[0].color = SetTeamColor(i);
				// Dictionary.Add throws on a repeated ID, so each player may appear only once per
				// card.
				_playerList.Add (surplusList[i], t_text[1]);
				_playerScore.Add (surplusList[i], 0);

				_playerList[surplusList[i]].color = SetTeamColor(i);
				_playerList[surplusList[i]].text = _playerScore[surplusList[i]]+string.Empty; 
			}

		}
		
	}

	private Color SetTeamColor(int c)
	{
		switch (c)
		{
			case 0: return new Color(0, 6.0f / 255.0f, 190.0f / 255.0f);
			case 3: return new Color(1, 0, 0);

			case 1: return new Color(161.0f / 255.0f, 161.0f / 255.0f, 161.0f / 255.0f);
			case 4: return new Color(15.0f / 255.0f, 201.0f / 255.0f, 69.0f / 255.0f);

			case 2: return new Color(255.0f / 255.0f, 158.0f / 255.0f, 0);
			case 5: return new Color(230.0f / 255.0f, 0, 150.0f / 255.0f);
			default: return Color.white;
		}
	}

	public void UpdatePlayerScore(string playerID)
	{
		// Unknown IDs are ignored.
		if (_playerList.ContainsKey(playerID))
		{
			_playerScore[playerID] += 1;
			_playerList[playerID].text = _playerScore[playerID] + string.Empty;
		}
	}

	private void OnDestroy()
	{
		YaHooNetworkManager.instance.CreateFriendEvent -= CreateNameText;
	}
}
