using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

/// <summary>
/// The tutorials, played through the host against the server stand-in: each overlay
/// ("TutorialN_StepM(Clone)", a blank prefab) is probed with a click, which prints "error: no
/// active ..." once the step has moved on; the step the server keeps is checked at the end.
/// </summary>
public class TutorialTests {

	const string Strong = "\"lv\": 10, \"atk\": 9999, \"def\": 9999, \"hp\": 99999}";

	static string Today() {
		return DateTime.Now.ToString("yyyy-MM-dd");
	}

	/// <summary>"cmdr" at step 10, logged in today, three strong tanks, Arras open up to stage 1050.</summary>
	static readonly string Step10 = "{\"cmdr\": {\"passwd\": \"pw\", \"scenarioStep\": 10, \"level\": 5, \"medal\": 0, \"gold\": 500, \"lastLoginDay\": \""
		+ Today() + "\", \"tanks\": [{\"id\": 3, \"birthID\": 1, " + Strong + ", {\"id\": 1, \"birthID\": 2, " + Strong
		+ ", {\"id\": 2, \"birthID\": 3, " + Strong + "], \"clear\": {\"1\": [\"" + string.Join("/", Enumerable.Repeat("3", 49)) + "/0\", \"\", \"\"]}}}";

	/// <summary>From the lobby to the won battle of stage 1050, its result shown.</summary>
	static readonly string[] Win1050 = { "click Grid/1", "tap LobbyTankPosition0", "click Grid/2", "tap LobbyTankPosition1",
		"click Grid/3", "tap LobbyTankPosition2", "click Button_BATTLE", "wait 1", "click Arras", "wait 1", "click Stage1050",
		"click Button_Start", "wait 122", "look" };

	static string[] Login(string nick) {
		return new[] { "wait 0.5", "click Button_Text1", "click Button_Text2", "click Button_Text3", "type Input_nick " + nick,
			"type Input_pass pw", "click Button_OK", "wait 1" };
	}

	static string[] Clicks(string name, int count) {
		return Enumerable.Repeat("click " + name, count).ToArray();
	}

	static string[] Probes(string output) {
		return output.Split('\n').Where(l => l.StartsWith("error: ")).Select(l => l.Trim()).ToArray();
	}

	/// <summary>The scenes in order, each once (a look prints the scene again).</summary>
	static string Scenes(string output) {
		string[] scenes = output.Split('\n').Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7).Trim()).ToArray();
		return string.Join(" ", scenes.Where((s, i) => i == 0 || s != scenes[i - 1]));
	}

	[Fact]
	public void Tutorial1_ANewPlayerRecruitsPlacesATankAndFightsTheFirstBattle() {
		using (GameRun run = new GameRun()) {
			string output = run.NewPlayer("Tiger", new[] { "wait 0.5", "click Button_GoDeploy", "wait 8" }
				.Concat(Clicks("Button_Next_Scenario", 49)).Concat(new[] { "wait 3", "click UI_Lobby/UI_RollBook/Button_Close",
				"click Tutorial1_Step1(Clone)", "click Button_Tank_Lottery", "wait 1", "click Tutorial1_Step2(Clone)", "click Button_Gold1",
				"wait 6", "click Tutorial1_Step2(Clone)", "click Tutorial1_Step3(Clone)", "click Button_OK", "wait 2",
				"click Tutorial1_Step4(Clone)", "click Grid/1", "click Tutorial1_Step5(Clone)", "tap LobbyTankPosition0",
				"click Tutorial1_Step6(Clone)", "click Button_BATTLE", "wait 1", "click Tutorial1_Step7(Clone)", "click Arras", "wait 1",
				"click Tutorial1_Step8(Clone)", "click Stage1001", "click Tutorial1_Step9(Clone)", "click Button_Start", "wait 122",
				"click Btn_Vic_Loby", "wait 2" }).ToArray());
			Assert.Equal(new[] { "error: no active Tutorial1_Step2(Clone)" }, Probes(output));	// closed by the gold draw
			Assert.EndsWith("Scenario_Intro Deploy Gettank Deploy SelectMap Battle Deploy", Scenes(output));
			GameServer.Account account = run.Account("Tiger");
			Assert.Equal(2, account.scenarioStep);
			Assert.Single(account.tanks);
			Assert.Equal(6, account.exp);		// the first battle won
		}
	}

	[Fact]
	public void Tutorial2_TheRewardTanksAreBuiltUpInTheGarageAndTheStepMovesOnToSix() {
		string tiger = "{\"Tiger\": {\"passwd\": \"pw\", \"scenarioStep\": 4, \"gold\": 2000, \"lastLoginDay\": \"" + Today()
			+ "\", \"tanks\": [{\"id\": 3, \"birthID\": 1, \"lv\": 5, \"atk\": 40, \"def\": 12, \"hp\": 130}]}}";
		using (GameRun run = new GameRun(tiger)) {
			string output = run.NewPlayer("Tiger", "click Tutorial2_Step4(Clone)", "click Button_GARAGE", "wait 1",
				"click Tutorial2_Step5(Clone)", "look", "click 1", "wait 2", "click Tutorial2_Step6(Clone)", "click 2", "wait 1",
				"click Tutorial2_Step7(Clone)", "click Btn_BuildUp", "wait 5", "click Tutorial2_Step8(Clone)", "click Button_OK",
				"wait 1.5", "look", "wait 4", "click Tutorial2_Step9(Clone)").Replace("\r", "");
			// The two reward tanks come last in the tutorial's list, named 1 and 2.
			Assert.Contains("Grid/TankIcon(Clone)/LevelLabel: Lv. 5\nlabel UI_Garage/BuildUpTankListPlate/Scroll View/Grid/1/StarLabel: 1\n"
				+ "label UI_Garage/BuildUpTankListPlate/Scroll View/Grid/1/LevelLabel: Lv. 1\n", output);
			Assert.Contains("UI_Lobby/Tutorial2_Step9(Clone)/messageBox/TimeLabelSec: 4\n", output);
			Assert.Equal(new[] { "error: no active Tutorial2_Step9(Clone)" }, Probes(output));	// the countdown ran out
			Assert.Equal("Deploy Garage Deploy", Scenes(output.Substring(output.IndexOf("scene: Deploy"))));
			GameServer.Account account = run.Account("Tiger");
			Assert.Equal(new[] { 6, 2000 }, new[] { account.scenarioStep, account.gold });	// the reward paid the build-up
			Assert.Equal(new[] { "3:5", "13:2" }, account.tanks.Select(t => t.id + ":" + t.lv));
			Assert.Contains("error: no active Tutorial2_Step4(Clone)", run.Play("wait 1", "click Tutorial2_Step4(Clone)"));
		}
	}

	[Fact]
	public void Tutorial3_TheLastArrasBattleLeadsThroughTheLimitBreakToTheEndingAndStep13() {
		using (GameRun run = new GameRun(Step10)) {
			string output = run.NewPlayer("cmdr", Win1050.Concat(new[] { "click Btn_Vic_Loby", "wait 9" })
				.Concat(Clicks("Button_Next_Scenario", 15)).Concat(new[] { "look", "click Button_Next_Scenario", "wait 8",
				"click Tutorial3_Step1(Clone)", "click Button_GARAGE", "wait 1", "click Tutorial3_Step2(Clone)", "click 1", "wait 2",
				"click Tutorial3_Step3(Clone)", "click 2", "wait 1", "click Tutorial3_Step4(Clone)", "look", "click Btn_BuildUp", "wait 5",
				"click Tutorial3_Step5(Clone)", "look", "click Button_OK", "wait 3" }).Concat(Clicks("Button_Next_Scenario", 28))
				.Concat(new[] { "wait 3", "click Button_OK", "wait 2", "click Tutorial3_Step1(Clone)" }).ToArray()).Replace("\r", "");
			Assert.Contains("ScenarioMsgBoxCtrl/messageBox/Label: Jane: Let's go to the garage, Commander.\n", output);
			Assert.Contains("Btn_BuildUp/TitleLabel: Limit Break\n", output);
			Assert.Contains("BuildUpTankState/Message: Limit break complete! One more star.\n", output);
			Assert.Contains("popup: Mission reward: | Core : 10 |", output);
			Assert.Equal("Deploy SelectMap Battle Deploy Garage Scenario_CutScene_1050_End Deploy", Scenes(output.Substring(output.IndexOf("scene: Deploy"))));
			Assert.Equal(new[] { "error: no active Tutorial3_Step1(Clone)" }, Probes(output));
			GameServer.Account account = run.Account("cmdr");
			Assert.Equal(13, account.scenarioStep);
			Assert.Equal(new[] { "1:1:10", "2:1:10", "3:1:10", "4:2:100" }, account.tanks.Select(t => t.birthID + ":" + t.star + ":" + t.lv));
		}
	}

	/// <summary>
	/// A tutorial's tanks come once, at its step: back in the lobby at step 5 (the reward taken, the
	/// garage not yet done) the tutorial goes on to the garage without asking again; asked off its
	/// step (the server moved on meanwhile), each reward is refused and nothing is added.
	/// </summary>
	[Fact]
	public void TheTutorialTanksComeOnlyAtTheirStep() {
		string hetzer = "{\"id\": 13, \"birthID\": 2}, {\"id\": 13, \"birthID\": 3}";
		using (GameRun run = new GameRun("{\"Tiger\": {\"passwd\": \"pw\", \"scenarioStep\": 5, \"lastLoginDay\": \"" + Today()
			+ "\", \"tanks\": [" + hetzer + "]}}")) {
			string output = run.NewPlayer("Tiger", "click Tutorial2_Step4(Clone)", "click Button_GARAGE", "wait 1", "click Tutorial2_Step5(Clone)");
			Assert.Empty(Probes(output));
			Assert.DoesNotContain("popup:", output);
			Assert.Equal(2, run.Account("Tiger").tanks.Count);
		}
		using (GameRun run = new GameRun("{\"Tiger\": {\"passwd\": \"pw\", \"scenarioStep\": 4}}"))
		using (Process game = run.Start()) {
			GameRun.Send(game, Login("Tiger").Concat(new[] { "wait 2" }).ToArray());
			GameRun.ReadUntil(game, "popup: Today's attendance reward");		// the roll book holds the tutorial back
			run.Account("Tiger").scenarioStep = 5;
			string output = GameRun.Finish(game, "click UI_Lobby/UI_RollBook/Button_Close", "wait 1");
			Assert.Contains("popup: Could not receive the tutorial tanks. Please try again.", output);
			Assert.Empty(run.Account("Tiger").tanks);
		}
		using (GameRun run = new GameRun(Step10))
		using (Process game = run.Start()) {
			GameRun.Send(game, Login("cmdr").Concat(Win1050).ToArray());
			GameRun.ReadUntil(game, "ResultPlate/Victory/LevelLabel:");
			run.Account("cmdr").scenarioStep = 11;
			string output = GameRun.Finish(game, "click Btn_Vic_Loby", "wait 10");
			Assert.Contains("popup: Could not receive the tutorial reward. Please try again.", output);
			Assert.DoesNotContain("scene:", output);		// no ending dialogue, no lobby
			Assert.Equal(3, run.Account("cmdr").tanks.Count);
		}
	}
}
