/*
 * Shows a panel of payment-method buttons for one chosen shop item and passes the player's pick to
 * the data layer. LoadChargeList builds one button per entry from DataManger.instance.Channel().
 * OpenChargePanel stores the item name and shows the panel. A button click sends that stored name
 * and the button's channel key to UserPay, then hides the panel. OpenChargePanel must run before a
 * click, or the pay call gets an empty item name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChargePanel : MonoBehaviour
{
    public GameObject chargeButtonPref;
    public GameObject chargeButtonParent;
    public Text chargePanelTitleText;

    /// <summary>
    /// Set after the first build, so later LoadChargeList calls add no more buttons, even if the
    /// channel list has changed.
    /// </summary>
    private bool _isActive = false;
    private string _selectGoodsName = string.Empty; //选中的充值商品名 ,打开充值面板时被赋值
    private Dictionary<string, string> _chargeWayList = new Dictionary<string, string>();

    void Awake()
    {
        chargePanelTitleText.text = "选择支付方式：";
    }

    public void LoadChargeList()
    {
        if (!_isActive)
        {
            _chargeWayList = DataManger.instance.Channel();
            foreach (string key in _chargeWayList.Keys)
            {
                // Each listener captures its own copy of the key, so each button pays through its
                // own channel.
                string ckey = key;
                GameObject _button = UILobby.instance.AddChild(chargeButtonParent, chargeButtonPref);
                // The button shows the dictionary value, but a click passes the key.
                _button.GetComponent<MissionText>().SetText(_chargeWayList[ckey]);
                _button.GetComponent<Button>().onClick.AddListener(() => { ChargeButtonClick(ckey); });
            }
            _isActive = true;
        }
    }
    /// <summary>
    /// 打开充值面板
    /// </summary>
    /// <param name="goodsName">选中的充值商品名</param>
    public void OpenChargePanel(string goodsName)
    {
        _selectGoodsName = goodsName;
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 充值项点击事件
    /// </summary>
    /// <param name="chargeType">选中的支付方式</param>
    public void ChargeButtonClick(string chargeType)
    {
        DataManger.instance.UserPay(_selectGoodsName, chargeType);
        CloseSelf();
    }

	public void CloseSelf()
	{
		gameObject.SetActive(false);
	}
}
