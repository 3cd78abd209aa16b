using UnityEngine;
using Xunit;

// A build item as BuildButton starts and cancels it and manager ticks it each frame: the player
// pays once the money is there, progress follows game time, the finished item makes one squad at
// the spawn point and is ready again; a cancel after paying gives the money back.
[Collection("Engine")]
public class ItemTests
{
	static item NewItem()
	{
		FightSetup.Load("ItemTests");
		EngineHost.Step();
		item it = itemDataBase.temp.returnItem(FightSetup.Unit);
		it.parent = GameObject.Find("PlayerBornPos");
		return it;
	}

	[Fact]
	public void Build_PaysProgressesAndMakesTheSquad()
	{
		item it = NewItem();
		it.startBuilding();
		EngineHost.RunFrames(15);

		Assert.Equal(300 - 120, manager.temp.getMoney());
		Assert.Equal(0.5f, it.getRatio(), 3);
		Assert.True(it.isBuilding);

		EngineHost.RunFrames(16);
		teamControl team = mainCamera.temp.GetComponent<teamControl>();
		Assert.False(it.isBuilding);
		Assert.Empty(manager.temp.itemsToUpdate);
		Assert.Equal(180, manager.temp.getMoney());
		Assert.Equal(3, team.teamUnits.Count);
		Assert.Equal(FightSetup.Unit, team.iconName);
		Assert.True(Vector3.Distance(team.GetTeamLocation(), it.parent.transform.position) < 10f);
		Assert.Single(GameObject.Find("TeamScrollBaseParent").GetComponentsInChildren<TeamButton>());
	}

	[Fact]
	public void Build_WaitsForMoney_CancelAfterPayingRefunds()
	{
		item it = NewItem();
		manager.temp.costMoney(300 - 119);
		it.startBuilding();
		EngineHost.RunFrames(10);
		Assert.Equal(0f, it.getRatio());
		Assert.Equal(119, manager.temp.getMoney());

		manager.temp.addMoney(1);
		EngineHost.RunFrames(10);
		Assert.Equal(0, manager.temp.getMoney());
		Assert.True(it.getRatio() > 0f);

		it.cancel(true);
		EngineHost.RunFrames(40);
		Assert.Equal(120, manager.temp.getMoney());
		Assert.False(it.isBuilding);
		Assert.Equal(0f, it.getRatio());
		Assert.Null(mainCamera.temp.GetComponent<teamControl>());
	}
}
