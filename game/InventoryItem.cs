/*
 * Fills one reusable card, either a shop good or an owned unit, from an ID and a type, and wires
 * its left button to buy or equip. SetItemData first resets the button, then fills the card by
 * type. Goods cases store the charge item from UIInventoryAndShop. BuyGoodsButton later compares
 * that item's amount with the player's balance read from DataManger. Unit cards read their stats
 * from DataManger and equip through SelectArmyList.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 商店商品和物品栏物品脚本
/// </summary>
public class InventoryItem : MonoBehaviour
{
    public enum ItemType
    {
        TYPE_GOODS_NORMAL,
        TYPE_GOODS_UNIT,
        TYPE_ITEM_UNIT,
    }

    public ItemType inventoryItemType;
    public Text inventoryItemNameText;
    public Image inventoryItemIcon;
    public Text leftButtonText;
    public Image goodsGoldImage;
    public Text goodsGoldText;
    public Text attackText;
    public Text armourText;
    public Text healthText;
    public Text speedText;
    public Button leftButton;
    public GameObject rightGoodsGoldImage;
    public GameObject rightButton;
    public GameObject attributePanel;

    private string _itemID = string.Empty;
    /// <summary>
    /// Only the goods cases set this; the unit case leaves the value from an earlier fill in place.
    /// </summary>
    private NetworkDataManagement.ChargeItem _myChargeItem;

    public void SetItemData(string GID, InventoryItem.ItemType itemType)
    {
        // The same card is refilled, so old handlers are removed first; otherwise each fill would
        // stack another buy or equip handler, and one click would fire them all.
        leftButton.onClick.RemoveAllListeners();
        // Re-enabled on every fill because the unit case disables it for units already equipped.
        leftButton.interactable = true;
        _itemID = GID;
        inventoryItemType = itemType;
		
        switch (inventoryItemType)
        {
            case InventoryItem.ItemType.TYPE_GOODS_NORMAL:
                _myChargeItem = UIInventoryAndShop.instance.GetChargeItem(_itemID);
                // A positive result builds the name from the quantity plus a localized label, e.g.
                // result 500 on a gold ID gives "500 " followed by the gold label; otherwise the
                // ID itself is the localization key.
                if (_myChargeItem.result > 0)
                {
                    // The branches test substrings in order, so the first prefix that matches
                    // decides the label.
                    if (_itemID.Contains("CC0"))//金币类
                    {
                        inventoryItemNameText.text = _myChargeItem.result + " " + multiLanguageText.instance.Get("MENU_SHOP_GOLD");
                    }
                    else if (_itemID.Contains("CC1001"))//格子类
                    {
                        inventoryItemNameText.text = multiLanguageText.instance.Get("MENU_SHOP_WAREHOUSE");
                    }
                    else if (_itemID.Contains("CC200"))//钞票类
                    {
                        inventoryItemNameText.text = _myChargeItem.result + " " + multiLanguageText.instance.Get("MENU_SHOP_MONEY");
                    }
                    else if (_itemID.Contains("CC201"))//功勋类
                    {
                        inventoryItemNameText.text = _myChargeItem.result + " " + multiLanguageText.instance.Get("MENU_SHOP_FEATS");
                    }
                }
                else
                {
                    inventoryItemNameText.text = multiLanguageText.instance.Get(_itemID);
                }

                inventoryItemIcon.sprite = UIInventoryAndShop.instance.GetGoodsSpriteByName(_itemID);

                rightButton.SetActive(true);
                // Gold items are priced in real money: the amount is shown divided by 100, so 600
                // displays as "$ 6" and no currency icon appears. Other goods show the raw amount
                // next to an in-game currency sprite.
                if (_itemID.Contains("CC0"))//金币类
                {
                    rightGoodsGoldImage.SetActive(false);
                    goodsGoldText.text = "$ " + _myChargeItem.amount / 100;
                }
                else
                {
                    rightGoodsGoldImage.SetActive(true);
                    goodsGoldText.text = " " + _myChargeItem.amount;
                    goodsGoldImage.sprite = UIInventoryAndShop.instance.GetGoodsGoldSpriteByName(_itemID);
                }
                leftButtonText.text = multiLanguageText.instance.Get("MENU_BUY");
                leftButton.onClick.AddListener(() => { BuyGoodsButton(); });

                attributePanel.SetActive(false);
                break;
            case InventoryItem.ItemType.TYPE_GOODS_UNIT:
                _myChargeItem = UIInventoryAndShop.instance.GetChargeItem(_itemID);
                // The name and the four attribute values here are fixed literals, not read from
                // the charge item.
                inventoryItemNameText.text = "兵种商品名";

                rightButton.SetActive(true);
                goodsGoldText.text = "$ " + _myChargeItem.amount;
                leftButtonText.text = multiLanguageText.instance.Get("MENU_BUY");
                leftButton.onClick.AddListener(() => { BuyGoodsButton(); });

                attributePanel.SetActive(true);
                attackText.text = "12.6";
                armourText.text = "25";
                healthText.text = "85.5";
                speedText.text = "3";
                break;
            case InventoryItem.ItemType.TYPE_ITEM_UNIT:
                // Owned units take their name from GetUatName and their icon from the lobby tab,
                // and hide every price control.
                inventoryItemNameText.text = multiLanguageText.instance.GetUatName(_itemID);
                inventoryItemIcon.sprite = UILobby.instance.GetBottomTabUnitIconByUnitID(_itemID);
                rightButton.SetActive(false);
                rightGoodsGoldImage.SetActive(false);
                leftButtonText.text = multiLanguageText.instance.Get("MENU_EQUIPMENT");
                leftButton.onClick.AddListener(() => { EquipmentUnitButton(); });

                attributePanel.SetActive(true);
				// "{0:F}" formats fixed-point with two decimals by default, so 12.5 shows as
				// "12.50".
				attackText.text = string.Format("{0:F}",DataManger.instance.getData(GID, UnitDataType.DATA_ATTRIBUTE_DAMAGE));
                armourText.text = string.Format("{0:F}",DataManger.instance.getData(GID, UnitDataType.DATA_ATTRIBUTE_ARMOUR));
                healthText.text = string.Format("{0:F}",DataManger.instance.getData(GID, UnitDataType.DATA_ATTRIBUTE_HEALTH));
                speedText.text = string.Format("{0:F}",DataManger.instance.getData(GID, UnitDataType.DATA_ATTRIBUTE_SPEED));

                // An already equipped unit keeps its card but cannot be equipped again.
                if (SelectArmyList.instance.IsEquipmentArmy(GID))
                {
                    leftButton.interactable = false;
                }
                break;
        }
    }
    /// <summary>
    /// 点击购买物品
    /// </summary>
    public void BuyGoodsButton()
    {
        Debug.Log("购买");

        // Purchases branch on ID substrings. Gold goes to the real-money charge panel and skips
        // every balance check.
        if (_itemID.Contains("CC0"))//金币类
        {
            UILobby.instance.OpenChargePanel(_itemID);
            return;
        }
        // The money balance is checked for any "CC1" ID, but only the exact ID CC1001 sends a
        // request.
        if (_itemID.Contains("CC1"))//格子核心类
        {
            // An equal balance is enough: with amount 200 and money 200 the purchase goes through.
            if (_myChargeItem.amount <= (int)DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_USER_MONEY))
            {
                if (_itemID.Equals("CC1001"))//格子
                {
                    DataManger.instance.UnlockGrid(_itemID);
                    // The waiting UI stays up until a server response reaches
                    // SelectArmyList.UpdateSelectArmyArray, which closes it and, for the
                    // UnlockGrid reply, refreshes the lists.
                    TechUpdateManager.instance.AddWaitingUI(true);
                    Debug.Log("买格子");
                }
            }
            else
            {
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("FRIENDLY_REMINDER"), multiLanguageText.instance.Get("MENU_SHOP_MONEY") + multiLanguageText.instance.Get("MENU_LACK"), false, true);
                Debug.Log("钞票不够了，充值吧!!!");
            }
        }
        else if (_itemID.Contains("CC2"))//金砖类
        {
            // Same test as above with amount not above balance, here against gold coins; the feats
            // branch below checks feats the same way.
            if (_myChargeItem.amount <= (int)DataManger.instance.getData(string.Empty, UnitDataType.DATA_GOLD_COINS))
            {
                DataManger.instance.Consumption(_itemID);
                TechUpdateManager.instance.AddWaitingUI(true);
            }
            else
            {
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("FRIENDLY_REMINDER"), multiLanguageText.instance.Get("MENU_SHOP_GOLD") + multiLanguageText.instance.Get("MENU_LACK"), false, true);
                Debug.Log("金砖不够了，充值吧!!!");
            }
        }
        else if (_itemID.Contains("CC3"))//功勋商品类
        {
            if (_myChargeItem.amount <= (int)DataManger.instance.getData(string.Empty, UnitDataType.DATA_UNIT_USER_FEATS))
            {
                DataManger.instance.Consumption(_itemID);
                TechUpdateManager.instance.AddWaitingUI(true);
            }
            else
            {
                UImanage.instance.CreateOrLoadDialog(multiLanguageText.instance.Get("FRIENDLY_REMINDER"), multiLanguageText.instance.Get("MENU_SHOP_FEATS") + multiLanguageText.instance.Get("MENU_LACK"), false, true);
                Debug.Log("功勋不够了，充值吧!!!");
            }
        }
    }
    /// <summary>
    /// 点击装备单位
    /// </summary>
    public void EquipmentUnitButton()
    {
        Debug.Log("装备" + _itemID);
        // Goes to the lowest-index "Empty" slot; if none is left, nothing is sent.
        SelectArmyList.instance.AddArmyToEmpty(_itemID);
    }
}
