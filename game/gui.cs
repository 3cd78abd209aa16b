/*
 * Draws in-game selection overlays and the two-finger drag box, and shows the game-over panel when
 * a match ends. Awake publishes the instance in the static temp, Start hides the panel, and each
 * OnGUI call draws overlays for selected units and teams, collects nearby selected buildings for
 * mainCamera, then runs touchstuff. EndGameWon or EndGameLost sets a flag, and in single-player
 * that flag stops all further OnGUI drawing. The panel itself appears two seconds after the end
 * call, through the Wait coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gui : MonoBehaviour {
	private int screenWidth;
	private Vector2 dragStart;
	private Vector2 dragEnd;
	/// <summary>
	/// Set in Awake, so other scripts can read it from their own Start onward.
	/// </summary>
	public static gui temp;
	public bool touchSelect;
	public bool dragFirePath;
	private int selectedSupport;
	private float guiSelectedSize;
	private bool endGameWon;
	private bool endGameLost;
	private GameOverPanel _gameOverPanel;
	public Vector3 selectBoxStart = Vector3.zero;
	public Vector3 selectBoxEnd = Vector3.zero;
	/// <summary>
	/// Box corners in screen space, with the origin at the bottom left. They are written only while
	/// two fingers are down, so dragLocations keeps returning the last box after release.
	/// </summary>
	private Vector3[] dLoc = new Vector3[2];
	private GUIStyle dragBoxStyle = new GUIStyle();
	public float mainMenuWidth = 300f;
	public Dictionary<int, Texture2D> LvTexture = new Dictionary<int, Texture2D>();
	private List<Vector3[]> selectedBuildings = new List<Vector3[]>();
	public List<teamControl> selectPlayerTeam = new List<teamControl>();

	void Awake () {
		temp = this;
	}

	void Start () {
		// GameObject.Find only sees active objects, so the panel must be active in the scene until
		// this runs. It is hidden at once.
		_gameOverPanel = GameObject.Find("GameOverPanel").GetComponent<GameOverPanel>();
		_gameOverPanel.gameObject.SetActive(false);
		screenWidth = Screen.width;
		dragBoxStyle.normal.background = makeColor(0.8f, 0.8f, 0.8f, 0.3f);
		dragBoxStyle.border.bottom = 1;
		dragBoxStyle.border.top = 1;
		dragBoxStyle.border.left = 1;
		dragBoxStyle.border.right = 1;
		guiSelectedSize = 30f;
	}

	void Update () {
		// On Android the back button also arrives as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	public void EndGameWon () {
		// Network play shows button 0 at once, and single-player shows no button. Both modes pass
		// true here where the lost path passes false.
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network) {
			_gameOverPanel.SetGameOverPanel(true);
			_gameOverPanel.ShowGameOverButton(0);
			StartCoroutine(Wait(2f));
		} else if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single) {
			_gameOverPanel.SetGameOverPanel(true);
			StartCoroutine(Wait(2f));
		}
		endGameWon = true;
	}

	public void EndGameLost () {
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network) {
			_gameOverPanel.SetGameOverPanel(false);
			_gameOverPanel.ShowGameOverButton(0);
			StartCoroutine(Wait(2f));
		} else if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single) {
			if (DataManger.instance.IsConnected()) {
				// Button 1 is shown when the refresh fails or there is no connection. A callback
				// key other than "OK" or "NO" leaves the button unset.
				DataManger.instance.UpdateUserData(new CallBackSingle(delegate(string key) {
					if (key == "OK") {
						Debug.Log("刷新成功");
						_gameOverPanel.ShowGameOverButton(0);
					} else if (key == "NO") {
						Debug.Log("刷新失败");
						_gameOverPanel.ShowGameOverButton(1);
					}
				}));
			} else {
				Debug.Log("服务器连接不上啊");
				_gameOverPanel.ShowGameOverButton(1);
			}
			_gameOverPanel.SetGameOverPanel(false);
			StartCoroutine(Wait(2f));
		}
		endGameLost = true;
	}

	IEnumerator Wait (float t) {
		yield return new WaitForSeconds(t);
		_gameOverPanel.ShowGameOverPanel();
	}

	public Texture2D GetLvTextureByUnitLv (int unitLv) {
		// A failed load caches null under that level, so later calls return null without
		// reloading.
		if (!LvTexture.ContainsKey(unitLv)) {
			Texture2D levelTexture = Resources.Load("models/UISprite/UnitLevel_" + unitLv, typeof(Texture2D)) as Texture2D;
			LvTexture.Add(unitLv, levelTexture);
			return levelTexture;
		}
		return LvTexture[unitLv];
	}

	void OnGUI () {
		// Returning here also skips touchstuff, so touch selection stops after a single-player
		// match ends.
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single && (endGameWon || endGameLost)) {
			return;
		}

		foreach (GameObject unit in selectedManager.temp.objects) {
			Vector3 unitScreenPos = Camera.main.WorldToScreenPoint(unit.transform.position);
			// Graphics.DrawTexture is only valid during Repaint. The x test keeps overlays between
			// the side menus: with width 1024 and mainMenuWidth 300, only x between 300 and 724 is
			// drawn.
			if (Event.current.type == EventType.Repaint
				&& unitScreenPos.x < screenWidth - temp.mainMenuWidth
				&& unitScreenPos.x > temp.mainMenuWidth
				&& !unit.CompareTag("Player")) {
				// Screen y grows upward but GUI y grows downward. With Screen.height 600, y 100
				// and size 30, the rect top is 600 - 115 = 485, centring it at GUI y 500.
				Graphics.DrawTexture(new Rect(unitScreenPos.x - guiSelectedSize / 2f, Screen.height - (unitScreenPos.y + guiSelectedSize / 2f), guiSelectedSize, guiSelectedSize), unit.GetComponent<selected>().getOverlay());
			}
		}

		foreach (teamControl team in selectPlayerTeam) {
			if (!team.IsSelected) {
				continue;
			}
			Vector3 teamScreenPos = Camera.main.WorldToScreenPoint(team.GetTeamLocation());
			if (Event.current.type == EventType.Repaint
				&& teamScreenPos.x < screenWidth - temp.mainMenuWidth
				&& teamScreenPos.x > temp.mainMenuWidth) {
				Graphics.DrawTexture(new Rect(teamScreenPos.x - guiSelectedSize / 2f, Screen.height - (teamScreenPos.y + guiSelectedSize / 2f), guiSelectedSize, guiSelectedSize), team.getOverlay());
				// The level badge is a fixed 30x30 placed up and left of the team marker, offset
				// by the whole selection size.
				GUI.DrawTexture(new Rect(teamScreenPos.x - guiSelectedSize, Screen.height - (teamScreenPos.y + guiSelectedSize - 5f), 30f, 30f), GetLvTextureByUnitLv(team.TeamUnitLv));
			}
		}

		if (selectedManager.temp.buildingObjects.Count > 0) {
			selectedBuildings.Clear();
			foreach (GameObject buildingObject in selectedManager.temp.buildingObjects) {
				Vector3 cameraPos = Camera.main.transform.position;
				// The camera point is moved to the building's height and shifted by zOffset, so
				// the 50-unit test measures distance from where the view is aimed.
				cameraPos.y = buildingObject.transform.position.y;
				cameraPos.z += mainCamera.temp.zOffset;
				if (Vector3.Distance(buildingObject.transform.position, cameraPos) < 50f) {
					Bounds bounds = buildingObject.collider.bounds;
					building buildingInfo = buildingObject.GetComponent<building>();
					// x holds the health ratio and y the box count. Each entry is then center,
					// size, health.
					Vector3 healthInfo = new Vector3(buildingInfo.getHealthRatio(), buildingInfo.numberOfBoxes, 0f);
					selectedBuildings.Add(new Vector3[] { bounds.center, bounds.size, healthInfo });
					mainCamera.temp.glBuildings = selectedBuildings;
				}
			}
		} else {
			mainCamera.temp.glBuildings.Clear();
		}

		touchstuff();
	}

	public void touchstuff () {
		if (Input.touchCount > 1) {
			// The flag makes deselectAll run once per two-finger gesture rather than every frame.
			if (!touchSelect) {
				selectedManager.temp.deselectAll();
				touchSelect = true;
			}
			Touch firstTouch = Input.GetTouch(0);
			Touch secondTouch = Input.GetTouch(1);
			// Only the first two touches count. Min and max make the box valid whichever finger is
			// on which side.
			selectBoxStart = new Vector3(Mathf.Min(firstTouch.position.x, secondTouch.position.x), Mathf.Min(firstTouch.position.y, secondTouch.position.y), 0f);
			selectBoxEnd = new Vector3(Mathf.Max(firstTouch.position.x, secondTouch.position.x), Mathf.Max(firstTouch.position.y, secondTouch.position.y), 0f);
			dLoc[0] = selectBoxStart;
			dLoc[1] = selectBoxEnd;

			// GUI space has its origin at the top left
			Vector3 firstGuiPos = Input.GetTouch(0).position;
			Vector3 secondGuiPos = Input.GetTouch(1).position;
			firstGuiPos.y = Screen.height - firstGuiPos.y;
			secondGuiPos.y = Screen.height - secondGuiPos.y;
			dragStart = new Vector3(Mathf.Min(firstGuiPos.x, secondGuiPos.x), Mathf.Min(firstGuiPos.y, secondGuiPos.y), 0f);
			dragEnd = new Vector3(Mathf.Max(firstGuiPos.x, secondGuiPos.x), Mathf.Max(firstGuiPos.y, secondGuiPos.y), 0f);
			GUI.Box(new Rect(dragStart.x, dragStart.y, dragEnd.x - dragStart.x, dragEnd.y - dragStart.y), string.Empty, dragBoxStyle);
		} else {
			// dLoc is not reset here, unlike selectBoxStart and selectBoxEnd.
			selectBoxStart = Vector3.zero;
			selectBoxEnd = Vector3.zero;
			touchSelect = false;
		}
	}

	public void EnableSelect () {
		// Setting this to true before a gesture starts skips the deselectAll at its start.
		touchSelect = !touchSelect;
	}

	Texture2D makeColor (float R, float G, float B, float A) {
		// A single translucent pixel that the box style stretches as its background. Apply uploads
		// it so it can be drawn.
		Texture2D colorTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		colorTexture.SetPixel(0, 0, new Color(R, G, B, A));
		colorTexture.Apply();
		return colorTexture;
	}

	public Vector3[] dragLocations () {
		return dLoc;
	}

	public void setUnitSize (float s) {
		guiSelectedSize = s;
	}

	public float getUnitSize () {
		return guiSelectedSize;
	}

	public int getSupportSelected () {
		return selectedSupport;
	}
}
