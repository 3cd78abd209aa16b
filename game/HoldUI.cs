/*
 * Displays a capture-progress ring that lies flat and floats one unit above a point. SetFillAount
 * sets the fill, inverted when Change is set in single-player. Update colours the ring yellow
 * while it is partly filled. When full, it turns green in single-player or the colour chosen by
 * TColor in network play.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoldUI : MonoBehaviour
{
	public Vector3 targetPos;

	private bool _isChange;

	private Image _myImage;

	private Transform _myTransf;

	private bool _isNetwork;

	private Color _tColor = Color.yellow;

	public void TColor(int i)
	{
		switch (i)
		{
		case 0:
			// Indices 0 to 5 each pick a fixed colour; any other index leaves the previous colour,
			// which is yellow by default.
			this._tColor = new Color(0f, 6f / 255f, 190f / 255f);
			break;
		case 1:
			this._tColor = new Color(161f / 255f, 161f / 255f, 161f / 255f);
			break;
		case 2:
			this._tColor = new Color(1f, 158f / 255f, 0f);
			break;
		case 3:
			this._tColor = new Color(1f, 0f, 0f);
			break;
		case 4:
			this._tColor = new Color(15f / 255f, 201f / 255f, 69f / 255f);
			break;
		case 5:
			this._tColor = new Color(230f / 255f, 0f, 150f / 255f);
			break;
		}
	}

	public bool Change
	{
		get
		{
			return this._isChange;
		}
		set
		{
			this._isChange = value;
		}
	}

	private void Awake()
	{
		this._myTransf = base.transform;
		this._myImage = base.GetComponent<Image>();
	}

	private void Start()
	{
		this._myImage.fillAmount = 0f;
		// The 90-degree tilt on x lays the image flat in the horizontal plane.
		this._myTransf.eulerAngles = new Vector3(90f, 0f, 0f);
		if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
		{
			this._isNetwork = true;
		}
	}

	public void SetupData(Vector3 pos)
	{
		this.targetPos = new Vector3(pos.x, pos.y + 1f, pos.z);
	}

	/// <summary>
	/// radio is used as-is in network play, so Change has no effect there. In single-player, radio
	/// 0.3 with Change gives a fill of 0.7.
	/// </summary>
	public void SetFillAount(float radio)
	{
		if (this._isNetwork)
		{
			this._myImage.fillAmount = radio;
			return;
		}
		if (!this._isChange)
		{
			this._myImage.fillAmount = radio;
		}
		else if (this._isChange)
		{
			this._myImage.fillAmount = 1f - radio;
		}
	}

	private void Update()
	{
		if (!this._isNetwork)
		{
			// The comparison is exact, so only a fill of exactly 1 counts as full.
			if (this._myImage.fillAmount == 1f)
			{
				this._myImage.color = Color.green;
			}
			else
			{
				this._myImage.color = Color.yellow;
			}
		}
		else if (this._isNetwork)
		{
			if (this._myImage.fillAmount == 1f)
			{
				this._myImage.color = this._tColor;
			}
			else
			{
				this._myImage.color = Color.yellow;
			}
		}
		this._myTransf.position = this.targetPos;
	}
}
