/*
 * A scene UI hub reached through the static temp field. Awake spawns the 2D and 3D canvases and
 * the cameras, loads prefabs from Resources, removes multiplayer-only panels in single-player
 * games and wires scene widgets. The other methods then clone prefabs under these canvases through
 * AddChild. Several Add methods configure the prefab asset itself before cloning, so each copy
 * starts with those values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGeneratorControll : MonoBehaviour
{
    public static UIGeneratorControll temp;
    public GameObject noticeTextPrefab;
    public GameObject buildButtonPrefab, buildButtonParent, holdUIPrefab, CanvasObj2D, CanvasObj3D;
	private GameObject buildButtonParentMask;
    public Text moneyLabel;
    public GameObject teamButtonPrefab, teamButtonParent;    
	
	private int _teamNumber;
	public PauseUI pauseUI;
    public GameObject[] targetPosIcon = new GameObject[2];
	private DisplayTargetIcon[] _targetPosIcon = new DisplayTargetIcon[2];
	public System.Collections.Generic.Dictionary<string, Sprite> iconSprite = new System.Collections.Generic.Dictionary<string, Sprite>();
    void Awake()
    {
        temp = this;
        // Instantiate adds "(Clone)" to names, so the clones are renamed: other scripts look them
        // up by name, such as MiniMapNew finding "Canvas2D" and "Camera".
        CanvasObj2D = Instantiate(Resources.Load("models/SceneUI/Canvas2D") as GameObject) as GameObject;
		CanvasObj2D.name = "Canvas2D";
		CanvasObj3D = Instantiate(Resources.Load("models/SceneUI/Canvas3D") as GameObject) as GameObject;
		CanvasObj3D.name = "Canvas3D";
		UImanage.instance.setCanvas (CanvasObj2D);
		Instantiate(Resources.Load ("models/Camera") as GameObject).name = "Camera";
		Instantiate(Resources.Load ("models/miniMapCamera") as GameObject).name = "miniMapCamera";


		noticeTextPrefab	= Resources.Load("models/SceneUI/NoticeTextUI") as GameObject;
        buildButtonPrefab	= Resources.Load("models/SceneUI/BuildButtonBG") as GameObject;
        holdUIPrefab		= Resources.Load("models/SceneUI/HoldUI") as GameObject;
        teamButtonPrefab	= Resources.Load("models/SceneUI/teamButtonPrefb") as GameObject;
        targetPosIcon[0]	= Resources.Load("models/SceneUI/Efx_Click_Green") as GameObject;
		targetPosIcon[1] = Resources.Load("models/SceneUI/TargetIcon") as GameObject;

		// Single-player games drop the score card, pause and chat widgets. Only the networked path
		// assigns pauseUI, which PauseGame depends on.
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
		{
			Destroy(GameObject.Find("ScoreCardUI"));
			Destroy(GameObject.Find("PauseMask"));
			Destroy(GameObject.Find("PauseUIButton"));
			Destroy(GameObject.Find("NetChatWindow_Dialog"));
		}
		else
		{
			pauseUI = GameObject.Find("PauseUIButton").GetComponent<PauseUI>();
		}
        moneyLabel			= GameObject.Find("MoneyLabel").GetComponent<Text>();
        buildButtonParent	= GameObject.Find("BuildingUnitsList");
		buildButtonParentMask = GameObject.Find("BuildingUnitsMask");
        teamButtonParent	= GameObject.Find("TeamScrollBaseParent");
		// Gives the all-select button its click handler and localized caption.
		GameObject.Find("AllSelectButton").GetComponent<Button>().onClick.AddListener(() => SelectAllUnit());
		GameObject.Find ("AllSelectButton").GetComponentInChildren<Text> ().text = multiLanguageText.instance.Get("MENU_ALLBUTTON");
    }

    void Update()
    {
        // Refreshed every frame from the manager's money value.
        moneyLabel.text = manager.temp.getMoney().ToString();
    }

	public Sprite GetSpriteByName(string spriteName)
	{
		// Loads a sprite on its first request and caches it. A name with no sprite caches null, so
		// later calls return null without reloading.
		if (!iconSprite.ContainsKey(spriteName))
		{
			Sprite t_sprite = ResourceLoadSpriteByName(spriteName);
			iconSprite.Add(spriteName, t_sprite);
			return t_sprite;
		}
		
		return iconSprite[spriteName];
	}
	public Sprite ResourceLoadSpriteByName(string spriteName)
	{
		return Resources.Load("models/UISprite/" + spriteName, typeof(Sprite)) as Sprite;
	}

	public void SendPauseGameMessage(bool isPause)
	{
		YaHooNetworkManager.instance.SendPauseMessage(isPause);
	}

	public void PauseGame(string playerID, bool isPause)
	{
		if (isPause)
		{
			pauseUI.GamePause(playerID);
		}
		else 
		{
			pauseUI.ResetGame();
		}
	}


    public void ChangeTeamNumber(int changeValue)
    {
        // Adjusts the counter by a signed amount; no bounds are kept.
        _teamNumber += changeValue;
    }

    public int TeamNumber()
    {
        return _teamNumber;
    }

    /// <summary>
    /// Index 0 is a world-space effect cloned at the prefab's pose, and index 1 is a 2D canvas
    /// child turned 45 degrees. Each is created on first use and then reused, with p passed through
    /// SetupTime. Only indexes 0 and 1 exist.
    /// </summary>
    public void DispalyTargetIcon(Vector3 p,int i)
    {
        if (_targetPosIcon[i] == null)
        {
            if (i == 0)
            {             
                GameObject g = Instantiate(targetPosIcon[i], targetPosIcon[i].transform.position, targetPosIcon[i].transform.rotation) as GameObject;
                _targetPosIcon[i] = g.GetComponent<DisplayTargetIcon>();
            }
            else
            {
                GameObject g = AddChild(CanvasObj2D, targetPosIcon[i]);
                g.transform.localEulerAngles = new Vector3(0, 0, 45);
                _targetPosIcon[i] = g.GetComponent<DisplayTargetIcon>();
            }
			
        }
		_targetPosIcon[i].SetupTime(p);
    }

    public GameObject AddNewTeamButton(string spriteName)
    {
		// The sprite is written to the shared prefab, so the clone starts with it.
		teamButtonPrefab.GetComponent<Image>().sprite = GetSpriteByName(spriteName);
        return AddChild(teamButtonParent, teamButtonPrefab);
    }

    public void AddNewButton(string UID)
    {
        GameObject g = AddChild(buildButtonParent, buildButtonPrefab);
        BuildButton bBG = g.GetComponent<BuildButton>();
        bBG.SetupData(UID);
		// Each button widens the list content by 100. The mask grows by 100 only while it is
		// narrower than 600, so from 400 it stops at 600.
		buildButtonParent.GetComponent<RectTransform>().sizeDelta = new Vector2(buildButtonParent.GetComponent<RectTransform>().sizeDelta.x + 100f, buildButtonParent.GetComponent<RectTransform>().sizeDelta.y);
		
		if (buildButtonParentMask.GetComponent<RectTransform>().sizeDelta.x < 600f)
		{
			buildButtonParentMask.GetComponent<RectTransform>().sizeDelta = new Vector2(buildButtonParentMask.GetComponent<RectTransform>().sizeDelta.x + 100f, buildButtonParentMask.GetComponent<RectTransform>().sizeDelta.y);
		}
    }

    public void AddNewButton(string UID, GameObject parent)
    {
        GameObject g = AddChild(buildButtonParent, buildButtonPrefab);
        BuildButton bBG = g.GetComponent<BuildButton>();
        // Same as the one-argument overload, but also passes parent to the button.
        bBG.SetupData(UID, parent);
        buildButtonParent.GetComponent<RectTransform>().sizeDelta = new Vector2(buildButtonParent.GetComponent<RectTransform>().sizeDelta.x + 100f, buildButtonParent.GetComponent<RectTransform>().sizeDelta.y);
		if (buildButtonParentMask.GetComponent<RectTransform>().sizeDelta.x < 600f)
		{
			buildButtonParentMask.GetComponent<RectTransform>().sizeDelta = new Vector2(buildButtonParentMask.GetComponent<RectTransform>().sizeDelta.x + 100f, buildButtonParentMask.GetComponent<RectTransform>().sizeDelta.y);
		}
	}

    public void AddNoticeText( string text, float t, Vector2 point, bool isEffect)
    {
        // SetupData fills the prefab's fields, and the clone's NoticeTextUI.Start applies them.
        NoticeTextUI g = noticeTextPrefab.GetComponent<NoticeTextUI>();
        g.SetupData(text, t, point,isEffect);
        AddChild(CanvasObj2D, noticeTextPrefab);
    }

    public GameObject AddNewHoldUI(Vector3 pos)
    {
        // Uses the same pattern: data is set on the prefab, then the clone goes under the 3D
        // canvas.
        HoldUI g = holdUIPrefab.GetComponent<HoldUI>();
        g.SetupData(pos);
        return AddChild(CanvasObj3D, holdUIPrefab);
    }

    public void SelectAllUnit()
    {
        // Clears the selection, then selects each team through its leader: a Player-tagged unit on
        // layer 8, with a leader-type teamUnit, that is not yet selected.
        selectedManager.temp.deselectAll();
        GameObject[] u = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < u.Length; i++)
        {
            if (!u[i].GetComponent<selected>().isSelected && u[i].layer == 8 && u[i].GetComponent<teamUnit>() && u[i].GetComponent<teamUnit>().UnitType == UnitType.UNIT_TYPE_LEADER)
			{
				u[i].GetComponent<teamUnit>().teamController.SelectTeam();
			}
        }
    }

	public void DeselectAllUnit()
	{
		// Uses the same filter as SelectAllUnit, but clears each matching team's selection.
		selectedManager.temp.deselectAll();
		GameObject[] u = GameObject.FindGameObjectsWithTag("Player");
		for (int i = 0; i < u.Length; i++)
		{
			if (!u[i].GetComponent<selected>().isSelected && u[i].layer == 8 && u[i].GetComponent<teamUnit>() && u[i].GetComponent<teamUnit>().UnitType == UnitType.UNIT_TYPE_LEADER)
			{
				u[i].GetComponent<teamUnit>().teamController.ClearSelect();
			}
		}
	}

	/// <summary>
	/// Clones the prefab. When both objects exist, it parents the clone, resets its local position,
	/// rotation and scale so it sits at the parent's origin, and copies the parent's layer. With a
	/// null parent the clone stays unparented.
	/// </summary>
	public GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject o = Instantiate(prefab) as GameObject;
        if (o != null && parent != null)
        {
            Transform t = o.transform;
            t.SetParent(parent.transform);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            o.layer = parent.layer;
        }
        return o;
    }
}
