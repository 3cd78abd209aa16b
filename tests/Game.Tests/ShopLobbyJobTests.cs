/*
 * Tests the lobby, inventory and shop by running one scripted session per test: stored data, the
 * shared route to the lobby, then clicks, shows, typed server replies and db writes. Assertions
 * search the whole transcript for UI dump lines or outgoing server messages; order only matters
 * where a newline-joined string spans adjacent dump lines. When a reply should change the player's
 * record, the db write is typed first, since the reply makes the game reload that record.
 */
using System;
using Xunit;

// Jobs 7 (lobby) and 8 (inventory and shop), run from the start: player1 registers, joins the
// server and reaches the lobby. Server replies are typed; what the server stores is typed with
// `db` before its reply (a reply makes the game reload the player's record).
public class ShopLobbyJobTests
{
	const string Lobby = "Canvas2D/PlayerCenterPanel/UILobby/";
	/// <summary>
	/// Has no index; tests append [n] to pick the nth army slot.
	/// </summary>
	const string Slot = Lobby + "buttomTabParent/SelectArmyItem(Clone)";
	const string Store = "Canvas2D/PlayerCenterPanel/UIInventoryAndShop/storeUIPanel/";

	/// <summary>
	/// stored comes before the lobby route, so its db values are in place at the first load; an
	/// empty string keeps the default record.
	/// </summary>
	static string Run(string stored, string script)
		=> StartRun.RunClean(stored + StartRun.ToLobby + "tick 5\n" + script);

	[Fact]
	public void Lobby_ShowsThePlayer_EquipsClearsUnlocksAndDetailsSlots_OpensGameModes()
	{
		// A restore time an hour ahead produces the Command points countdown checked below.
		string output = Run($"db GameData simpleplayer1 DevelopmentTime.R003 {DateTime.UtcNow.AddHours(1):yyyy-MM-ddTHH:mm:ssZ}\n", $@"show {Lobby}
click {Slot}[3]/emptyStatePanel/addArmyButton
tick
show {Store}inventoryObj
click {Store}inventoryObj/inventoryList/InventoryItem(Clone)[2]/leftButton
db GameData simpleplayer1 Teamlist [""U001"",""U002"",""U201"",""U003"",""Empty""]
server Teamlist OK
tick
click {Lobby}deleteButton
click {Slot}[1]/clearButtonObj
show {Lobby}buttomTabParent
click {Slot}[0]/equipmentStatePanel
show Canvas2D/PlayerCenterPanel/UITechTree/UI_Unit_DetailPanel
click Canvas2D/PlayerCenterPanel/UITechTree/UI_Unit_DetailPanel/closeButton
show Canvas2D/PlayerCenterPanel/UITechTree/UI_Unit_DetailPanel
click {Slot}[5]/lockStatePanel/unlockButton
tick
show {Store}shopObj
click {Lobby}battleButton
show {Lobby}selectGameModelPanel
");
		// Header values from the default record, plus fatigue from the stored restore time.
		foreach (string text in new[] { "PlayerNameText [Text] text=\"player1\"", "PlayerCashText [Text] text=\"5000\"", "PlayerMeritText [Text] text=\"300\"", "PlayerGoldText [Text] text=\"120\"", "text=\"Command points 8/10\"", "text=\"Restores in 0:59:" })
			Assert.Contains(text, output);
		Assert.Contains("inventoryItemNameText [Text] text=\"Bazooka team\"", output);
		// Equipping inventory row 2 from slot 3 sends the unit with slot index 3; the stored list
		// already holds U003 at index 3 when the OK reply reloads it.
		Assert.Contains(">> server [Server01]: Teamlist U003 3", output);
		// Clearing slot 1 sends Empty with index 1.
		Assert.Contains(">> server [Server01]: Teamlist Empty 1", output);
		// The slot after the Riflemen entry dumps an emptyStatePanel, showing slot 1 was cleared.
		Assert.Contains("Riflemen\"\n      armyLevel [Image]\n      armyIcon [Image]\n  SelectArmyItem(Clone) [SelectArmyItem]\n    emptyStatePanel", output);
		Assert.Contains("armyNameText [Text] text=\"Bazooka team\"", output);
		Assert.Contains("damageText [Text] text=\"Damage: 16.", output);
		// The detail panel opened from slot 0 is inactive again after its close button.
		Assert.Contains("UI_Unit_DetailPanel (inactive)", output);
		Assert.Contains("inventoryItemNameText [Text] text=\"Army slot\"", output);
		Assert.Contains("singlePlayButtonText [Text] text=\"Campaign\"", output);
	}

	[Fact]
	public void Lobby_AnEquippedUnitCannotBeEquippedAgain()
	{
		string output = Run("", $@"click {Slot}[3]/emptyStatePanel/addArmyButton
tick
click {Store}inventoryObj/inventoryList/InventoryItem(Clone)[0]/leftButton
");
		// Row 0 holds a unit already in the army, so its button refuses the click and no Teamlist
		// request is sent.
		Assert.Contains("leftButton can't be clicked now", output);
		Assert.DoesNotContain(">> server [Server01]: Teamlist", output);
	}

	[Fact]
	public void Lobby_TheServerRefusesAnEquip_TheSlotsHearOfTheFailure()
	{
		string output = Run("", $@"click {Slot}[3]/emptyStatePanel/addArmyButton
tick
click {Store}inventoryObj/inventoryList/InventoryItem(Clone)[2]/leftButton
server Teamlist NO
tick
");
		// A NO reply shows up as this message naming the request and its answer.
		Assert.Contains("修改装备兵种失败 ;Teamlist : NO", output);
	}

	[Fact]
	public void Shop_AfterTheConnectionDrops_JoinsTheShopRoom_BuysASlot_SendsAGoldOrderThatStaysUnpaid()
	{
		// Starts with a disconnect, so opening the shop must join the shop room; the Join OK reply
		// is typed right after the click.
		string output = Run("", $@"disconnect
click {Lobby}shopButton
server Join OK
tick
show {Store}shopObj
click {Store}emptyTabButtonImage
tick
show {Store}shopObj
click {Store}shopObj/shopList/InventoryItem(Clone)/leftButton
db GameData simpleplayer1 Resource.R001 3000
db GameData simpleplayer1 Teamlist [""U001"",""U002"",""U201"",""Empty"",""Empty"",""Empty""]
server UnlockGrid OK
tick
show {Lobby}PlayerCashText
show {Slot}[5]
click {Store}goldButtonImage
tick
click {Store}shopObj/shopList/InventoryItem(Clone)[0]/leftButton
show {Lobby}chargePanelContrl
click {Lobby}chargePanelContrl/chargeButtonParent/ChargeButton(Clone)[0]
server TopUp true charge_1
tick
show {Lobby}PlayerGoldText
");
		Assert.Contains("加入研发商店服务器成功", output);
		Assert.Contains("inventoryItemNameText [Text] text=\"60 Gold\"", output);
		Assert.Contains("goodsGoldText [Text] text=\"$ 6\"", output);
		Assert.Contains("goodsGoldText [Text] text=\" 2000\"", output);
		Assert.Contains(">> server [ResearchAndDevelopment]: Goods UnlockGrid CC1001", output);
		Assert.Contains("PlayerCashText [Text] text=\"3000\"", output);
		// The stored list now has six entries, so slot 5 shows as empty rather than locked.
		Assert.Contains("> show " + Slot + "[5]\nSelectArmyItem(Clone) [SelectArmyItem]\n  emptyStatePanel", output);
		Assert.Contains("missionText [Text] text=\"WeChat Pay\"", output);
		// The order carries a payment channel and client IP; no db write follows the TopUp reply,
		// so gold stays at 120.
		Assert.Contains(">> server [ResearchAndDevelopment]: TopUp CC0001 {\"channel\":\"alipay\",\"client_ip\":\"127.0.0.1\"}", output);
		Assert.Contains("PlayerGoldText [Text] text=\"120\"", output);
	}

	[Fact]
	public void Shop_NotEnoughMoneyForASlot_NothingIsSent()
	{
		// Only 1000 cash is stored, too little for the slot, so the buy shows a prompt and sends
		// no UnlockGrid.
		string output = Run("db GameData simpleplayer1 Resource.R001 1000\n", $@"click {Slot}[5]/lockStatePanel/unlockButton
tick
click {Store}shopObj/shopList/InventoryItem(Clone)/leftButton
show Canvas2D/PromptPanel(Clone)
");
		Assert.Contains("text=\"Money not enough\"", output);
		Assert.DoesNotContain("UnlockGrid", output);
	}
}
