using System.Collections.Generic;
using Pathfinding.RVO;
using UnityEngine;
using Xunit;

// A player's squad as item.createUnits forms it: the first unit leads with its own steering, the
// others follow it at their formation offsets; a lost leader is replaced; selecting one unit
// selects the whole squad.
[Collection("Engine")]
public class SquadTests
{
	static teamControl NewSquad(List<GameObject> units)
	{
		FightSetup.Load("SquadTests");
		teamControl team = mainCamera.temp.gameObject.AddComponent<teamControl>();
		GameObject prefab = Resources.Load("USA/" + FightSetup.Unit) as GameObject;
		for (int i = 0; i < 3; i++)
		{
			units.Add(Object.Instantiate(prefab, new Vector3(i * 3, 0, 0), Quaternion.identity) as GameObject);
			team.AddTeamUnit(units[i]);
		}
		team.SetupTeamControl(FightSetup.Unit);
		return team;
	}

	static void AssertLeads(teamControl team, GameObject leader, GameObject follower)
	{
		Assert.Same(leader.transform, team.Leader);
		Assert.Equal(UnitType.UNIT_TYPE_LEADER, leader.GetComponent<teamUnit>().UnitType);
		Assert.True(leader.GetComponent<Movement>().enabled && leader.GetComponent<RVOController>().enabled);
		Assert.False(leader.GetComponent<FollowMove>().enabled);
		Assert.Equal(UnitType.UNIT_TYPE_FOLLOWER, follower.GetComponent<teamUnit>().UnitType);
		Assert.False(follower.GetComponent<Movement>().enabled || follower.GetComponent<RVOController>().enabled);
		Assert.Same(leader.GetComponent<unitManager>(), follower.GetComponent<FollowMove>().leader);
	}

	[Fact]
	public void Squad_LeaderOffsetsMoveOrderAndNewLeader()
	{
		List<GameObject> units = new List<GameObject>();
		teamControl team = NewSquad(units);
		AssertLeads(team, units[0], units[2]);
		Assert.Equal(new Vector3(-2, 0, 2), units[2].GetComponent<teamUnit>().offset);

		// Followers walk on the ground (y 0) straight to their own place around the target.
		Vector3 start = Vector3.Scale(units[2].transform.position, new Vector3(1, 0, 1)), target = new Vector3(6, 0, 10);
		team.NewCalculatePosition(target);
		EngineHost.RunFrames(30);
		Vector3 moved = units[2].transform.position - start;
		Assert.True(Vector3.Angle(moved, target + new Vector3(-2, 0, 2) - start) < 1f && moved.magnitude > 0.9f);

		Object.Destroy(units[0]);
		EngineHost.RunFrames(2);
		Assert.Equal(2, team.teamUnits.Count);
		AssertLeads(team, units[1], units[2]);
	}

	// A tap whose ray meets no collider (this scene has no ground): with the squad selected it
	// orders nothing, with nothing selected it leaves the selection empty.
	[Fact]
	public void TapOnNothing_OrdersNothing_ThenSelectsNothing()
	{
		List<GameObject> units = new List<GameObject>();
		NewSquad(units);
		selectedManager.temp.addObject(units[1]);
		EngineHost.Step();
		EasyTouch.RaiseSimpleTap(new Vector2(640, 360));
		Assert.Equal(3, selectedManager.temp.objects.Count);

		selectedManager.temp.deselectAll();
		EngineHost.Step();
		EasyTouch.RaiseSimpleTap(new Vector2(640, 360));
		Assert.Empty(selectedManager.temp.objects);
	}

	// An enemy attack squad with no player unit or building left to find waits without throwing.
	[Fact]
	public void AttackSquad_NothingToAttack_Waits()
	{
		FightSetup.Load("SquadTests");
		AITeamControll ai = new GameObject("AITeam").AddComponent<AITeamControll>();
		ai.action = AITeamControll.TeamAction.attack;
		ai.isWork = true;
		ai.teamUnits.Add(Object.Instantiate(Resources.Load("USA/" + FightSetup.Unit) as GameObject));
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try { EngineHost.RunFrames(2); }
		finally { System.Console.SetOut(console); }
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void SelectingOneUnit_SelectsItsSquad_DeselectAllClears()
	{
		List<GameObject> units = new List<GameObject>();
		teamControl team = NewSquad(units);
		selectedManager.temp.addObject(units[1]);
		Assert.Equal(3, selectedManager.temp.objects.Count);
		Assert.All(units, u => Assert.True(u.GetComponent<selected>().isSelected));
		Assert.True(team.IsSelected);

		selectedManager.temp.deselectAll();
		Assert.Empty(selectedManager.temp.objects);
		Assert.All(units, u => Assert.False(u.GetComponent<selected>().isSelected));
		Assert.False(team.IsSelected);
	}
}
