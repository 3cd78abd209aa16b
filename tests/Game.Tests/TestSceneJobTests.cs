using Xunit;

// Job 30: the in-engine test scenes, run from the start; ManagerInitDataTools fills the managers
// from the fixtures in Data/ (a single set-up, then a network one: one network set-up a run).
public class TestSceneJobTests
{
	// The mission's first quest is announced (the game pauses) until its dialog is closed.
	const string Continue = "tick 90\nclick Canvas2D/QuestFadeUI(Clone)/ContinueButton\ntick 30\n";

	[Fact]
	public void TestScenes_PassTheirChecks_OnTheFixtureData()
	{
		string output = StartRun.RunClean(StartRun.ToMenu + "scene SkillManagerTest\n" + Continue + @"tick 30
show Canvas2D/BuildingUnitsMask
scene TestQuestLog
" + Continue + @"call TestQuestLog TestQuestLog.AddProgress T101
show Canvas2D/QuestLogUI
scene TestNetworkTeamControll
tick 500
");
		foreach (string check in new[] { "Call Fight Swing", "Call Bomber", "Call Recovery", "Call Missle" })
			Assert.Contains("IntegrationTest pass: " + check + " Success", output);
		Assert.Contains("costText [Text] text=\"116.666664", output);
		Assert.Contains("Mission Complete!T101", output);
		Assert.Contains("QuestLogUI [Text, QuestLogManager] text=\"Objectives：\\n    null <color=#09F738>Mission complete</color>", output);
		Assert.Contains("Second Damage!", output);
		Assert.Contains("IntegrationTest pass: Test Damage Success!", output);
	}

	[Fact]
	public void SkillManagerTest_CheckedBeforeTheCall_Fails()
	{
		string output = StartRun.RunClean("scene SkillManagerTest\nset SkillManagerTest SkillManagerTest.assertionTime 1\ntick 40\n");
		Assert.Contains("IntegrationTest fail: Call Missle Failed", output);
		Assert.DoesNotContain("IntegrationTest pass", output);
	}
}
