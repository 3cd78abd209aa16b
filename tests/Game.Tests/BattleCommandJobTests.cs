using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

// Jobs 17 (build units), 18 (command units) and 21 (capture points) as a player drives them in
// campaign level CH001XA (Oil field): player1 registers, joins the server, starts the level from
// level select and closes its briefing. The camera starts over the base (150, 100); a tap on the
// minimap and its click move it (to the oil rig at (130, 150) or the enemy base at (150, 200)).
public class BattleCommandJobTests
{
	const string Build = "Canvas2D/BuildingUnitsMask/BuildingUnitsList/BuildButtonBG(Clone)";
	const string Team = "Canvas2D/TeamScrollBaseMask/TeamScrollBaseParent/teamButtonPrefb(Clone)";
	const string Squads = "call \"Camera/Main Camera\" teamControl";
	const string Money = "call Manager manager.getMoney\n";
	const string ToRig = "tap 97 117\nclick Canvas2D/MiniMap\n";
	const string Ring = "call Canvas3D/HoldUI(Clone) Image.get_fillAmount\n";

	static string Play(string stored, string script) => StartRun.Run(stored + StartRun.ToOilField + script);

	// What each run of a call printed ("= ..."), in order.
	static List<string> Results(string output, string call)
	{
		string[] lines = output.Split('\n');
		return Enumerable.Range(0, lines.Length - 1).Where(i => lines[i] == "> " + call.Trim()).Select(i => lines[i + 1].Substring(2)).ToList();
	}

	// A printed number or position "(x, y, z)".
	static float[] Xyz(string printed) => printed.Trim('(', ')').Split(", ").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

	// A printed position's x and z, within half a unit of the expected place.
	static void Near(string printed, float x, float z)
	{
		float[] v = Xyz(printed);
		Assert.True(System.Math.Abs(v[0] - x) < 0.5f && System.Math.Abs(v[2] - z) < 0.5f, printed);
	}

	[Fact]
	public void Build_QueueCancelAndBuild_PaysAndBringsTheSquadOutAtTheBase()
	{
		string o = Play("", $"show {Build}[2]\ncall {Build}[2]/unitIcon Image.get_sprite\nclick {Build}\nclick {Build}\ntick 2\nshow {Build}\n{Money}"
			+ $"click {Build}/cancelButton\nclick {Build}/cancelButton\ntick\n{Money}click {Build}\ntick 160\n{Money}show {Team}\n{Squads}.GetTeamLocation\n");
		Assert.Contains("costText [Text] text=\"550<color=#ffff00ff>$</color>\"", o);
		Assert.Contains("= TankLight (UnityEngine.Sprite)", o);
		Assert.Contains("UIText [Text] text=\"2\"", o);
		Assert.Equal(new[] { "2800", "3000", "2800" }, Results(o, Money));
		Assert.Contains("teamButtonPrefb(Clone) [Image, Button, TeamButton]", o);
		// Out of the base (150, 100): a little way ahead of it.
		float[] at = Xyz(Results(o, Squads + ".GetTeamLocation")[0]);
		Assert.InRange(at[0], 140f, 160f);
		Assert.InRange(at[2], 100f, 112f);
	}

	[Fact]
	public void Command_SelectMoveInFormation_AllNone_TapAUnit_AttackTheEnemyBase()
	{
		string o = Play("", $@"click {Build}
click {Build}[1]
tick 200
click {Team}
tick
call {Team} Image.get_color
call {Team}[1] Image.get_color
tap 640 500
tick 150
{Squads}.GetTeamLocation
click Canvas2D/AllSelectButton
tick
call {Team}[1] Image.get_color
tap 400 500
tick 200
{Squads}.GetTeamLocation
{Squads}[1].GetTeamLocation
call Manager UIGeneratorControll.DeselectAllUnit
{Squads}.get_IsSelected
{Squads}[1].get_IsSelected
tap 622 547
{Squads}.get_IsSelected
{Squads}[1].get_IsSelected
click {Team}[1]
tap 110 138
click Canvas2D/MiniMap
click Canvas2D/AllSelectButton
tick 10
tap 640 500
tick 700
tap 640 700
tick 900
show Canvas2D/TargetIcon(Clone)
{Squads}.GetTeamLocation
call root/GREBase(Clone) building.getHealthRatio
");
		// The tapped squad's button greys, the other stays white; select all greys both.
		Assert.Equal(new[] { "RGBA(0.500, 0.500, 0.500, 1.000)" }, Results(o, $"call {Team} Image.get_color"));
		Assert.Equal(new[] { "RGBA(1.000, 1.000, 1.000, 1.000)", "RGBA(0.500, 0.500, 0.500, 1.000)" }, Results(o, $"call {Team}[1] Image.get_color"));
		// A tap on the ground at (150, 116) moves the squad there; with both selected, a tap at
		// (143, 116) sets the squads side by side 6.5 apart.
		List<string> first = Results(o, Squads + ".GetTeamLocation");
		Near(first[0], 150f, 115.8f);
		Near(first[1], 143f, 115.8f);
		Near(Results(o, Squads + "[1].GetTeamLocation")[0], 149.5f, 115.8f);
		// None selected, then a tap on the second squad's leader selects that squad alone.
		Assert.Equal(new[] { "False", "False" }, Results(o, Squads + ".get_IsSelected"));
		Assert.Equal(new[] { "False", "True" }, Results(o, Squads + "[1].get_IsSelected"));
		// In sight of the enemy base (the fog hides it from afar), a tap on it marks it, and the
		// squads march on it and hit it.
		Assert.Contains("TargetIcon(Clone) [Image, Animation, DisplayTargetIcon]", o);
		Assert.True(Xyz(first[2])[2] > 180f, first[2]);
		Assert.True(Xyz(Results(o, "call root/GREBase(Clone) building.getHealthRatio")[0])[0] < 1f, o);
	}

	[Fact]
	public void Command_GroundTapWithNothingSelected_MovesNoOne()
	{
		string o = Play("", $"click {Build}\ntick 300\n{Squads}.GetTeamLocation\ntap 640 500\ntick 150\n{Squads}.GetTeamLocation\n{Squads}.get_IsSelected\n");
		List<string> at = Results(o, Squads + ".GetTeamLocation");
		Near(at[1], Xyz(at[0])[0], Xyz(at[0])[2]);
		Assert.Equal(new[] { "False" }, Results(o, Squads + ".get_IsSelected"));
	}

	[Fact]
	public void Command_TapOnAnEnemyBaseOutOfSight_MovesThereInsteadOfAttacking()
	{
		string o = Play("", $"click {Build}\ntick 160\ntap 110 150\nclick Canvas2D/MiniMap\nclick {Team}\ntap 640 360\ntick\nshow Efx_Click_Green(Clone)\ntick 900\n"
			+ $"{Squads}.GetTeamLocation\ncall root/GREBase(Clone) building.getHealthRatio\n");
		// The base (150, 200) lies in the fog, far from the squad by its own base: the tap is a move to its wall.
		Assert.Contains("Efx_Click_Green(Clone) [DisplayTargetIcon]", o);
		Assert.DoesNotContain("TargetIcon(Clone)", o);
		Near(Results(o, Squads + ".GetTeamLocation")[0], 150f, 195.7f);
		Assert.Equal(new[] { "1" }, Results(o, "call root/GREBase(Clone) building.getHealthRatio"));
	}

	[Fact]
	public void Capture_UnitsTakeTheRig_ItPays_TheCounterAttackTakesItBack()
	{
		string o = Play("", $@"click {Build}
tick 160
{ToRig}click {Team}
tap 640 360
tick 700
{Ring}click Canvas2D/QuestFadeUI(Clone)/ContinueButton
tick 30
show Canvas2D/QuestLogUI
{Money}tick 300
{Money}click {Team}
tap 110 80
click Canvas2D/MiniMap
click {Team}
tap 640 200
tick 3300
{Ring}{Money}tick 300
{Money}");
		Assert.Contains("Mission Complete!T101", o);
		Assert.Contains("Capture the oil rig <color=#09F738>Mission complete</color>", o);
		// Captured (full ring), it pays 10 every 5 seconds; the counter-attack's wave passes it on its
		// way to the base and takes it back (the ring runs out), and it pays no more.
		Assert.Equal(new[] { "1", "0" }, Results(o, Ring));
		List<int> money = Results(o, Money).Select(int.Parse).ToList();
		Assert.InRange(money[1] - money[0], 10, 20);
		Assert.True(money[2] > money[1]);
		Assert.Equal(money[2], money[3]);
	}

	[Fact]
	public void Capture_StandingOutsideItsRange_TakesNothing()
	{
		// The camera over (145, 150): the squad stands 15 away from the rig, its range is 8.
		string o = Play("", $"click {Build}\ntick 160\ntap 107 117\nclick Canvas2D/MiniMap\nclick {Team}\ntap 640 360\ntick 700\n{Squads}.GetTeamLocation\nshow Canvas3D\n{Money}show Canvas2D/QuestLogUI\n");
		Assert.InRange(Xyz(Results(o, Squads + ".GetTeamLocation")[0])[0], 143f, 148f);
		Assert.DoesNotContain("HoldUI(Clone)", o);
		Assert.Equal(new[] { "2800" }, Results(o, Money));
		Assert.DoesNotContain("Mission Complete!T101", o);
		Assert.Contains("Capture the oil rig <color=#ffffff>(0/1)</color>", o);
	}
}
