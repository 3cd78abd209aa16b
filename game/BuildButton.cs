/*
 * Drives one unit-production button. It looks up its item by UID, shows the item's cost and icon,
 * and keeps a counter of queued build requests. Each frame it starts the next queued build when
 * the item is idle, and updates the progress mask and the remaining count. In single-player, Start
 * initialises it at once. Otherwise Update waits until a parent exists, taking it from the
 * camera's start point once the network manager is set up. Clicks change the shared team count
 * through UIGeneratorControll, so builds stay within manager.temp.defaultArmyNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildButton : MonoBehaviour
{
	public Image unitIcon;

	public Text costText;

	public Text UIText;

	public Image maskImage;

	public GameObject cancelButton;

	public GameObject parent;

	public string UID;

	/// <summary>
	/// Counts builds queued beyond the one in progress; Update decrements it each time a queued
	/// build starts.
	/// </summary>
	private item _currentItem;

	private int _count;

	private float _startTime;

	private bool _isInit;

	private void Start()
	{
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
		{
			this.Init();
		}
	}

	/// <summary>
	/// Clears _isInit so the next Update looks up the item for the new UID once a parent exists.
	/// </summary>
	public void SetupData(string UID)
	{
		this.UID = UID;
		this._isInit = false;
	}

	/// <summary>
	/// Sets UID and parent without clearing _isInit, so a button that is already initialised keeps
	/// its current item.
	/// </summary>
	public void SetupData(string UID, GameObject parent)
	{
		this.UID = UID;
		this.parent = parent;
	}

	private void Init()
	{
		this._currentItem = itemDataBase.temp.returnItem(this.UID);
		this._currentItem.parent = this.parent;
		this.costText.text = this._currentItem.cost + "<color=#ffff00ff>$</color>";
		this.unitIcon.sprite = UIGeneratorControll.temp.GetSpriteByName(this._currentItem.name);
		this._isInit = true;
	}

	private void Update()
	{
		// Until Init has run, _currentItem is unset, so the rest of Update must not run.
		if (!this._isInit)
		{
			if (ManagerNetwork.instance.IsSetup)
			{
				this.parent = mainCamera.temp.startPoint;
			}
			if (this.parent != null)
			{
				this.Init();
			}
			return;
		}
		// With builds queued, a running build whose parent is gone is cancelled, and an idle item
		// starts the next build, which leaves the queue.
		if (this._count > 0)
		{
			if (this._currentItem.isBuilding && !this._currentItem.isFinished)
			{
				if (this._currentItem.parent == null)
				{
					this._currentItem.cancel(true);
					this.cancelButton.SetActive(false);
				}
			}
			else if (!this._currentItem.isBuilding && !this._currentItem.isFinished)
			{
				this._currentItem.startBuilding();
				this.cancelButton.SetActive(true);
				this._count--;
			}
		}
		if (this._currentItem.isBuilding && !this._currentItem.isFinished)
		{
			this.maskImage.fillAmount = 1f - this._currentItem.getRatio();
			// Shows the running build plus those still queued; for example, one building and two
			// queued displays 3.
			this.UIText.text = this._count + 1 + string.Empty;
		}
		else
		{
			this.UIText.text = " ";
			this.maskImage.fillAmount = 0f;
			this.cancelButton.SetActive(false);
		}
	}

	public void OnClickBuild()
	{
		Debug.Log("On Click Build Before : Count = " + this._count);
		// A click is accepted only while the team total is below the army cap and the item has a
		// parent, and each accepted click reserves one team slot.
		if (UIGeneratorControll.temp.TeamNumber() < manager.temp.defaultArmyNumber && this._currentItem.parent != null)
		{
			UIGeneratorControll.temp.ChangeTeamNumber(1);
			this._count++;
		}
		else
		{
			UIGeneratorControll.temp.AddNoticeText(multiLanguageText.instance.Get("NOTICE_BUILD_ENOUGH"), 3f, new Vector2((float)(Screen.width / 2), (float)(Screen.height / 2)), true);
		}
		Debug.Log("On Click Build After : Count = " + this._count);
	}

	public void OnClickNEC()
	{
		Debug.Log("On Click Cancel Before : Count = " + this._count);
		// Cancelling removes a queued build first; with none queued it cancels the running build.
		// Both paths release one team slot.
		if (this._count > 0)
		{
			UIGeneratorControll.temp.ChangeTeamNumber(-1);
			this._count--;
		}
		else if (this._count == 0)
		{
			UIGeneratorControll.temp.ChangeTeamNumber(-1);
			this._currentItem.cancel(true);
			this.cancelButton.SetActive(false);
		}
		Debug.Log("On Click Cancel After : Count = " + this._count);
	}
}
