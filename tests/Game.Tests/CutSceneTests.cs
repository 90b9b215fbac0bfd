using System;
using System.Linq;
using Xunit;

/// <summary>
/// The story cut scenes: a story stage started at its scenario step plays its cut scene, the
/// dialogue clicks through, the step moves on and is saved, the reward shows, the next scene loads.
/// </summary>
public class CutSceneTests {

	static readonly string[] ToMap = { "click Grid/1", "tap LobbyTankPosition0", "click Grid/2", "tap LobbyTankPosition1",
		"click Grid/3", "tap LobbyTankPosition2", "click Button_BATTLE", "wait 1" };
	const string Strong = "\"lv\": 10, \"atk\": 9999, \"def\": 9999, \"hp\": 99999}";

	/// <summary>
	/// "cmdr" at that step with three strong tanks, campaign c open up to stage n.
	/// </summary>
	static string Player(int step, int c, int n) {
		return "{\"cmdr\": {\"passwd\": \"pw\", \"scenarioStep\": " + step + ", \"level\": 5, \"lastOpenCampaignID\": " + c
			+ ", \"lastLoginDay\": \"" + DateTime.Now.ToString("yyyy-MM-dd") + "\", \"tanks\": [{\"id\": 3, \"birthID\": 1, " + Strong
			+ ", {\"id\": 1, \"birthID\": 2, " + Strong + ", {\"id\": 2, \"birthID\": 3, " + Strong + "],"
			+ " \"clear\": {\"" + c + "\": [\"" + string.Join("/", Enumerable.Repeat("3", n - 1)) + "/0\", \"\", \"\"]}}}";
	}

	/// <summary>
	/// Each line takes two clicks: the first shows it whole, the second goes on.
	/// </summary>
	static string[] Lines(int count) {
		return Enumerable.Repeat("click Button_Next_Scenario", 2 * count).ToArray();
	}

	static readonly string[] GiveUp = { "click Button_GoLobby", "click Button_Yes", "wait 1", "click Button_BATTLE", "wait 1" };

	static string[] Start(string campaign, int stage) {
		return new[] { "click " + campaign, "wait 1", "click Stage" + stage, "click Button_Start", "wait 2" };
	}

	[Fact]
	public void AStoryStageAtItsStepPlaysItsCutSceneThenSavesTheStepWithItsReward() {
		using (GameRun run = new GameRun(Player(6, 1, 5))) {
			string output = run.NewPlayer("cmdr", ToMap.Concat(Start("Arras", 1005)).Concat(Lines(19).Skip(1)).Concat(new[] { "look",
				"click Button_Next_Scenario", "wait 10", "click Button_OK", "wait 1" }).ToArray());
			string cut = output.Substring(output.IndexOf("scene: Scenario_CutScene_1005"));
			Assert.Contains("messageBox/Label: Jane: Good luck, everyone.", cut);	// the last line
			Assert.Contains("popup: Mission reward: | Gold Recruit Order(Mailbox) |", cut);
			Assert.Contains("scene: Battle", cut.Substring(cut.IndexOf("popup:")));
			GameServer.Account account = run.Account("cmdr");
			Assert.Equal(7, account.scenarioStep);
			Assert.Contains(account.posts, p => p.itemID == 1 && p.give_uid == "2");
		}
	}

	/// <summary>
	/// At step 33 stage 5040 (the story stage of step 32) is a plain battle; 5045 plays its cut scene,
	/// which leaves the cargo for the battle (step 34); then 5050 is a battle whose lobby button
	/// plays the campaign's ending and then the lobby (step 35, its reward).
	/// </summary>
	[Fact]
	public void TheCargoSceneLeadsToTheBattleAndTheLastStageToTheEndingAndTheLobby() {
		using (GameRun run = new GameRun(Player(33, 5, 50))) {
			// Both cargo scenes hold their dialogue back until the cargo is shown (8 s, 7 s).
			string output = run.NewPlayer("cmdr", ToMap.Concat(Start("ElAgheila", 5040)).Concat(GiveUp).Concat(Start("ElAgheila", 5045))
				.Concat(new[] { "wait 9" }).Concat(Lines(8)).Concat(new[] { "wait 3" }).Concat(GiveUp).Concat(Start("ElAgheila", 5050))
				.Concat(new[] { "wait 120", "click Btn_Vic_Loby", "wait 9" }).Concat(Lines(11)).Concat(new[] { "wait 3", "click Button_OK", "wait 1" }).ToArray());
			string[] scenes = output.Split('\n').Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7).Trim()).ToArray();
			Assert.Equal("Deploy SelectMap Battle Deploy SelectMap Scenario_CutScene_5045 Battle Deploy SelectMap Battle Scenario_CutScene_5050_End Deploy",
				string.Join(" ", scenes.Where((s, i) => i == 0 || s != scenes[i - 1]).SkipWhile(s => s != "Deploy")));
			Assert.Contains("popup: Mission reward: | Core : 20 | War Chest(Mailbox) |", output);
			Assert.DoesNotContain("exception", output);
			GameServer.Account account = run.Account("cmdr");
			Assert.Equal(35, account.scenarioStep);
			Assert.Contains(account.posts, p => p.itemID == 13 && p.give_uid == "2");
		}
	}
}
