/*
 * Plays the game through GameRun against a scripted accounts file. Player and Tank build the JSON,
 * and Play runs NewPlayer for "cmdr" with ToMap and then the test's commands. The output comes
 * back split at each Cut, so o[k] holds what was printed after the k-th Cut. The assertions read
 * the printed labels, popups and scenes, then the server's Account for cmdr. One test calls
 * BattleCtl's private GetTargetPos by reflection; another drives the game process itself and
 * changes the account between Start clicks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The campaign map, the battle preparation and the battle, played from the lobby's
/// BATTLE button by a player at step 3, where the stages below play plain battles.
/// </summary>
public class BattleTests {

	const string Cut = "click --";	// prints "error: no active --": the output is cut there
	/// <summary>
	/// Attack 150 against defence 999; Tank gives every tank hp 9999.
	/// </summary>
	static readonly string Strong = Tank(150, 999);
	static readonly string[] ToMap = { "click Grid/1", "tap LobbyTankPosition0", "click Button_BATTLE", "wait 1" };

	/// <summary>
	/// A Panzer III of level 10 (birthID 1).
	/// </summary>
	static string Tank(int atk, int def) {
		return "{\"id\": 3, \"birthID\": 1, \"lv\": 10, \"atk\": " + atk + ", \"def\": " + def + ", \"hp\": 9999}";
	}

	/// <summary>
	/// The accounts file: "cmdr" at step 3, level 5, with these tanks and further keys (a key
	/// given again there wins).
	/// </summary>
	static string Player(string tanks, string more = "") {
		// more is pasted after the tanks array inside cmdr's object, so it has to start with a
		// comma; lastLoginDay is today's date.
		return "{\"cmdr\": {\"passwd\": \"pw\", \"scenarioStep\": 3, \"level\": 5, \"exp\": 92, \"gold\": 1000, \"lastLoginDay\": \""
			+ DateTime.Now.ToString("yyyy-MM-dd") + "\", \"tanks\": [" + tanks + "]" + more + "}}";
	}

	static string Stars(int count, string star) {
		// Stars(3, "3") gives "3/3/3"; the tests follow such a row with "/0" for the next stage,
		// as Stage1012 is played after eleven.
		return string.Join("/", Enumerable.Repeat(star, count));
	}

	static string[] Play(GameRun run, params string[] then) {
		// Splitting on "no active --" leaves the "error: " prefix at the end of each piece, and a
		// script with no Cut comes back as one piece holding all the output.
		return run.NewPlayer("cmdr", ToMap.Concat(then).ToArray()).Split("no active --");
	}

	/// <summary>
	/// Looks every half second for that long: the damage labels show for a second each.
	/// </summary>
	static string[] Watch(int seconds) {
		return Enumerable.Repeat(new[] { "wait 0.5", "look" }, seconds * 2).SelectMany(c => c).ToArray();
	}

	static HashSet<string> Damages(string output) {
		// \d takes one digit, so only StateLabel0 to StateLabel9 count, and the set counts a
		// damage shown twice only once.
		return new HashSet<string>(Regex.Matches(output, @"StateLabel\d: (\d+)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void CampaignMapOpensTheOpenCampaignsWithTheStarsAndLocksTheServerKeeps() {
		using (GameRun run = new GameRun(Player(Strong, ", \"lastOpenCampaignID\": 2, \"clear\": {\"1\": [\"3/3/1/0\", \"3/0\", \"\"]}"))) {
			// Six pieces: the normal map with the refused Stage1005 click, hard, hell, the closed
			// Leningrad, Rasputitsa, then the PVP and Ads popups and the way back.
			string[] o = Play(run, "click Arras", "wait 1", "look", "click Stage1005", Cut,
				"click Btn_Hard", "look", Cut, "click Btn_Hell", "look", Cut,
				"click Button_GoWorldMap", "click Leningrad", "wait 1", "look", Cut, "click Rasputitsa", "wait 1", "look", Cut,
				"click Button_PVP", "click Button_OK", "click Button_Ads", "wait 1", "click Button_OK", "click Button_Back", "wait 1");
			Assert.Contains("Grid/Stage1004/NumberLabel: 4", o[0]);
			Assert.DoesNotContain("Stage1005/NumberLabel", o[0]);
			Assert.Contains("disabled: Stage1005", o[0]);
			Assert.Contains("Stage1002/NumberLabel: 2", o[1]);	// hard: normal has 3 stars
			Assert.DoesNotContain("Stage1003/NumberLabel", o[1]);
			Assert.Contains("Stage1001/NumberLabel: 1", o[2]);	// hell: hard has 3 stars
			Assert.DoesNotContain("Stage1002/NumberLabel", o[2]);
			Assert.Contains("mi/Label: Leningrad", o[3]);	// closed: the world map stays
			Assert.DoesNotContain("Grid/Stage", o[3]);
			Assert.Contains("Grid/Stage2001/NumberLabel: 1", o[4]);
			Assert.Contains("popup: Coming soon.", o[5]);
			Assert.Contains("popup: Thanks for watching! | 3", o[5]);
			Assert.EndsWith("scene: Deploy", o[5].Trim());
		}
	}

	[Fact]
	public void BattleReadyShowsTheStageAndStartsTheBattleWithFuelAndGoldTaken() {
		string hetzer = ", {\"id\": 13, \"birthID\": 2, \"lv\": 5, \"atk\": 30, \"def\": 14, \"hp\": 140}";
		using (GameRun run = new GameRun(Player(Strong + hetzer, ", \"gold\": 900, \"fuel\": 30"))) {
			// Pieces: the stage screen with the fourth skill refused, the gold refusal at Start,
			// then the battle once Skill2 is clicked off, leaving 300 + 300 of skills.
			string[] o = run.NewPlayer("cmdr", "click Grid/1", "tap LobbyTankPosition0", "click Grid/2", "tap LobbyTankPosition1",
				"click Button_BATTLE", "wait 1", "click Arras", "wait 1", "click Stage1001", "wait 1", "look",
				"click Skill2", "click Skill11", "click Skill12", "click Skill13", Cut, "click Button_OK", "click Button_Start", "wait 1", Cut,
				"click Button_OK", "click Skill2", "click Button_Start", "wait 2").Split("no active --");
			Assert.Contains("SectorName: Arras. Sector 1", o[0]);
			Assert.Contains("TankIcon8/LevelLabel: Lv. 1", o[0]);
			Assert.Contains("pwrLabel: Our power 35  /  Enemy power 11", o[0]);
			Assert.Contains("popup: You can take up to three skills.", o[0]);
			Assert.Contains("popup: Not enough gold for the chosen skills.", o[1]);	// 400 + 300 + 300 > 900
			Assert.Contains("scene: Battle", o[2]);
			GameServer.Account a = run.Account("cmdr");
			Assert.Equal(900 - 600, a.gold);
			Assert.Equal(30 - 1 - 2, a.fuel);	// a star-1 attacker and destroyer
			Assert.Equal(1001, a.battleStage);
		}
	}

	[Fact]
	public void BattleWonWithAirSupportShowsTheResultAndTheNextStageOpens() {
		using (GameRun run = new GameRun(Player(Tank(60, 999), ", \"level\": 2, \"exp\": 25"))) {
			// Skill11 is Air Support; SkillPos0 is clicked six seconds in, and 30 seconds are
			// watched before the Cut at the victory screen.
			string[] o = Play(run, new[] { "click Arras", "wait 1", "click Stage1001", "wait 1", "click Skill11", "click Button_Start",
				"wait 6", "click SkillPos0", "look" }.Concat(Watch(30)).Concat(new[] { Cut, "click Btn_Vic_Next", "wait 1", "look" }).ToArray());
			Assert.Contains("SkillReadyLabel: Air Support ordered...", o[0]);
			Assert.Contains("60", Damages(o[0]));
			Assert.Contains("Victory/Reward_Gold/Info: 52", o[0]);
			Assert.Contains("Victory/LevelLabel: Lv.3", o[0]);	// 25 + 6 exp reach level 3 at 28
			Assert.Contains("Victory/LevelLabel/addExpLabel: +6", o[0]);
			Assert.Contains("Grid/Stage1002/NumberLabel: 2", o[1]);
			GameServer.Account a = run.Account("cmdr");
			Assert.Equal("2/0", a.clear[1][0]);	// a skill taken: two stars
			Assert.Equal(1000 - 300 + 52, a.gold);
			Assert.Equal(3, a.level);
		}
	}

	[Fact]
	public void LostAndGivenUpBattlesSaveNoStarsAndTheLobbyTakesTheReply() {
		string weak = "{\"id\": 1, \"birthID\": 1, \"lv\": 1, \"atk\": 28, \"def\": 9, \"hp\": 110}";
		using (GameRun run = new GameRun(Player(weak, ", \"fuel\": 30, \"clear\": {\"1\": [\"" + Stars(11, "3") + "/0\", \"\", \"\"]}"))) {
			// Skill1 costs 100 at each start; after 90 seconds the battle is lost, so Btn_Vic_Next
			// is missing, and Btn_Lose_ReBattle starts it again.
			string[] o = Play(run, "click Arras", "wait 1", "click Stage1012", "wait 1", "click Skill1", "click Button_Start", "wait 90",
				"click Btn_Vic_Next", "click Btn_Lose_ReBattle", "wait 8", Cut, "click Button_GoLobby", "click Button_Yes", "wait 1", "look");
			Assert.Contains("error: no active Btn_Vic_Next", o[0]);
			Assert.Equal(2, Regex.Matches(o[0], "scene: Battle").Count);
			Assert.Contains("popup: Retreat from this battle? | The fuel spent is lost.", o[1]);
			Assert.Contains("scene: Deploy", o[1]);
			// The two starts take fuel from 30 to 28, and retreating gives none back.
			Assert.Contains("Upbar_Fuel/Label: 28/30", o[1]);
			GameServer.Account a = run.Account("cmdr");
			Assert.Equal(Stars(11, "3") + "/0", a.clear[1][0]);
			Assert.Equal(0, a.battleStage);
			Assert.Equal(28, a.fuel);
			Assert.Equal(1000 - 2 * 100, a.gold);	// the retry takes the skill again
		}
	}

	[Fact]
	public void EnemiesGainTheLevelBonusOfTheDifficultyAndEveryShotDoesAtLeastFive() {
		// Stage 1015: two Marder II (atk 35, def 7) of level 4 fire first at a tank of def 50.
		string clear = ", \"clear\": {\"1\": [\"" + Stars(15, "3") + "/0\", \"" + Stars(15, "3") + "\", \"\"]}";
		using (GameRun run = new GameRun(Player(Tank(60, 50), clear))) {
			// Each difficulty runs the same script and ends at a Cut before giving up and
			// returning to the map, so o[0], o[1] and o[2] are normal, hard and hell.
			string[] o = Play(run, new[] { "Btn_Normal", "Btn_Hard", "Btn_Hell" }.SelectMany(level => new[] { "click Arras", "wait 1", "click " + level,
				"click Stage1015", "wait 1", "click Button_Start" }.Concat(Watch(18)).Concat(new[] { Cut, "click Button_GoLobby", "click Button_Yes",
				"wait 1", "click Button_BATTLE", "wait 1" })).ToArray());
			// Marder atk 35 against def 50 hits for the floor of 5; 4 / 3 is 1 in int division,
			// 1.4 casts to 1, so def 8 and 60 - 8 = 52.
			Assert.Equal(new[] { "5", "52" }, Damages(o[0]).OrderBy(d => d));	// def 7 + (int)(4 / 3 + 0.4)
			// (int)2.8 is 2, so def 9 and 60 - 9 = 51.
			Assert.Equal(new[] { "5", "51" }, Damages(o[1]).OrderBy(d => d));	// + (int)(4 / 2 + 0.8)
			// (int)5.2 is 5, so def 12 and 48; compared as strings, "48" sorts before "5".
			Assert.Equal(new[] { "48", "5" }, Damages(o[2]).OrderBy(d => d));	// + (int)(4 + 1.2)
		}
	}

	[Fact]
	public void StarsComeForTheClearAQuickWinAndNoSkillsAndTheLastStageOpensTheNextCampaign() {
		// Stages 1001 and 1002 hold zero stars, 1003 to 1049 three, and 1050 is open.
		using (GameRun run = new GameRun(Player(Strong, ", \"clear\": {\"1\": [\"0/0/" + Stars(47, "3") + "/0\", \"\", \"\"]}"))) {
			string[] o = Play(run, "click Arras", "wait 1", "click Stage1001", "wait 1", "click Button_Start", "wait 40", "click Btn_Vic_Next",
				"wait 1", "click Stage1002", "wait 1", "click Skill3", "click Button_Start", "wait 40", "click Btn_Vic_Next",
				"wait 1", "click Stage1050", "wait 1", "click Button_Start", "wait 200", "look", "click Btn_Vic_Next",
				"wait 1", "click Button_GoWorldMap", "click Rasputitsa", "wait 1", "look");
			GameServer.Account a = run.Account("cmdr");
			GameServer.Post box = a.posts.Single(p => p.itemID == 10);	// the secret box of 1050's reward row
			// The \n after the quantity keeps a longer number from matching; \r is dropped first.
			Assert.Contains("Victory/Reward_Item/Info: " + box.quantity + "\n", o[0].Replace("\r", ""));
			Assert.Equal("3/2/" + Stars(47, "3") + "/1", a.clear[1][0]);	// 1050 took more than two turns
			Assert.Equal(2, a.lastOpenCampaignID);
			// There is no Cut in this script, so o[0] is the whole output, up to the Rasputitsa
			// look.
			Assert.Contains("Grid/Stage2001/NumberLabel: 1", o[0]);
		}
	}

	[Fact]
	public void TheTargetSearchPicksFirstFromTheWholeRangeOfALine() {
		// The front line holds live tanks in slots 0 and 2; slot 1 is empty.
		TankDB.TankInfo[] tanks = Enumerable.Range(0, 9).Select(i => new TankDB.TankInfo { hp = 100 }).ToArray();
		// -1 marks an empty slot, so only slots 0 and 2 hold tanks.
		int[] entry = { 3, -1, 3, -1, -1, -1, -1, -1, -1 };
		// Built with no constructor run and no fields set.
		object battle = RuntimeHelpers.GetUninitializedObject(typeof(BattleCtl));
		MethodInfo search = typeof(BattleCtl).GetMethod("GetTargetPos", BindingFlags.NonPublic | BindingFlags.Instance);
		// 200 calls with the distinct picks sorted: both 0 and 2 must come up, and slot 1 never.
		int[] picks = Enumerable.Range(0, 200).Select(_ => (int)search.Invoke(battle, new object[] { tanks, entry, 0, 2 })).Distinct().OrderBy(p => p).ToArray();
		Assert.Equal(new[] { 0, 2 }, picks);
	}

	[Fact]
	public void TheServersBattleStartRefusalsShowTheirPopups() {
		using (GameRun run = new GameRun(Player(Strong))) {
			Process game = run.Start();
			// Logs in by hand through the three terms buttons and the form, then goes as ToMap
			// does and selects Stage1001 and Skill1.
			GameRun.Send(game, new[] { "wait 0.5", "click Button_Text1", "click Button_Text2", "click Button_Text3", "type Input_nick cmdr",
				"type Input_pass pw", "click Button_OK", "wait 1" }.Concat(ToMap).Concat(new[] { "click Arras", "wait 1", "click Stage1001", "wait 1", "click Skill1", Cut }).ToArray());
			GameRun.ReadUntil(game, "no active --");
			GameServer.Account a = run.Account("cmdr");
			// Each change undoes the one before it (fuel back to 30, level to 5, gold to 1000), so
			// only one refusal holds at each Start.
			var refusals = new (Action change, string popup)[] {
				(() => a.fuel = 0, "Not enough fuel."),
				(() => { a.fuel = 30; a.level = 1; }, "The total level of deployed tanks is over the limit"),
				(() => { a.level = 5; a.gold = 50; }, "Not enough gold for the chosen skills."),
				(() => { a.gold = 1000; a.tanks.Clear(); }, "No tank of yours is deployed."),
			};
			foreach (var r in refusals) {
				r.change();
				// Each refused Start is read up to its Cut, and its popup is closed with
				// Button_OK.
				GameRun.Send(game, "click Button_Start", "wait 1", Cut);
				Assert.Contains("popup: " + r.popup, GameRun.ReadUntil(game, "no active --"));
				GameRun.Send(game, "click Button_OK");
			}
			GameRun.Finish(game);
			Assert.Equal(0, run.Account("cmdr").battleStage);
		}
	}
}
