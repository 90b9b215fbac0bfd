using System.Linq;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby (scene Deploy): status bar, formation, sortie check, ads, forum, ranking, mail, roll
/// book, settings and tank lock, played through the host against the server stand-in.
/// </summary>
public class LobbyTests {

	// Past the first tutorials, with three tanks (lv 10 attacker star 1, lv 9 destroyer star 2, lv 1
	// attacker) and mail in three tabs; the first login is a new day, so the roll book opens.
	const string Bob = "\"Bob\": {\"passwd\": \"pw\", \"scenarioStep\": 3, \"level\": 2, \"exp\": 15, \"gold\": 1234567, \"medal\": 0, \"core\": 25, \"fuel\": 10,"
		+ " \"tanks\": [{\"id\": 3, \"birthID\": 1, \"lv\": 10}, {\"id\": 13, \"birthID\": 2, \"star\": 2, \"lv\": 9}, {\"id\": 1, \"birthID\": 3}],"
		+ " \"posts\": [{\"serial\": \"5\", \"give_uid\": \"7\", \"give_nick\": \"carol\", \"itemID\": 16, \"quantity\": 10},"
		+ " {\"serial\": \"6\", \"give_uid\": \"2\", \"itemID\": 10, \"quantity\": 1}, {\"serial\": \"7\", \"give_uid\": \"7\", \"give_nick\": \"carol\", \"itemID\": 18, \"quantity\": 5}]}";
	/// <summary>
	/// carol's exp 500 puts her above Bob's 15 and dave's 3 in the ranking; her one tank is never
	/// placed.
	/// </summary>
	const string Carol = "\"carol\": {\"passwd\": \"pw\", \"scenarioStep\": 3, \"exp\": 500, \"tanks\": [{\"id\": 3, \"birthID\": 1, \"lv\": 10}]}";

	static string Accounts(params string[] accounts) {
		return "{" + string.Join(",", accounts) + "}";
	}

	/// <summary>
	/// Closing the roll book comes before then, because Bob's first login is a new day; the caller
	/// owns and must dispose the returned run.
	/// </summary>
	static GameRun Lobby(string accounts, out string output, params string[] then) {
		GameRun run = new GameRun(accounts);
		output = run.NewPlayer("Bob", new[] { "wait 1.5", "click UI_Lobby/UI_RollBook/Button_Close" }.Concat(then).ToArray());
		return run;
	}

	static string Limits(string fuel, string level, string power) {
		// Lines are joined by \n and the prefix the look output puts on each label, so callers
		// must remove \r from the output first.
		return "Upbar_Limit/Fuel: Fuel " + fuel + "\nlabel UI_Lobby/Upbar_Limit/Level: Level " + level + "\nlabel UI_Lobby/Upbar_Limit/Power: Power " + power;
	}

	static string Txt(string key) {
		TestGame.Load();
		// Loads the tables itself, because the constant fields and lambdas may call it before any
		// test loads them; newlines become " | " as in the printed popup lines.
		return StaticDataManager.GetTxtLocalizeInfo(key).txt.Replace("\n", " | ");
	}

	[Fact]
	public void StatusBarShowsTheAccountAndRaisesTheFuelCapacity() {
		// Two looks two seconds apart, then a fuel tank purchase and a last look.
		using (GameRun run = Lobby(Accounts(Bob), out string output, "look", "wait 2", "look",
			"click Button_FuelPlus", "wait 0.5", "click Button_Yes", "wait 0.5", "look")) {
			output = output.Replace("\r", "");
			Assert.Contains("Upbar_Nick/Label: Lv.2 Bob\n", output);
			Assert.Contains("Upbar_Nick/Upbar_Exp/Label: 5/18\n", output);		// exp 15 at level 2: 10..28
			Assert.Contains("Upbar_Fuel/Label: 10/30\n", output);
			Assert.Contains("Upbar_Gold/Label: 1,234,567\n", output);
			Assert.Contains("Upbar_Medal/Label: 0\n", output);
			// At rank 0 the price is 10 core for +5 maximum fuel, from 30 to 35.
			Assert.Contains("popup: Enlarge the fuel tank for 10 core? | Maximum fuel becomes 35.", output);
			Assert.Contains("Upbar_Fuel/Label: 15/35\n", output);
			Assert.Contains("Upbar_Core/Label: 15\n", output);
			// The fuel timer prints as mm:ss; converting to seconds lets the first two looks,
			// taken two game seconds apart, differ by exactly 2.
			int[] left = Regex.Matches(output, @"Upbar_Fuel/Upbar_Exp/Label: (\d\d):(\d\d)")
				.Select(m => int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value)).ToArray();
			Assert.Equal(left[0] - 2, left[1]);
			GameServer.Account account = run.Account("Bob");
			// 25 - 10 core, maximum 30 + 5, and rank 1 after the single purchase.
			Assert.Equal(new[] { 15, 35, 1 }, new[] { account.core, account.fuelMax, account.fuelPlusRank });
		}
	}

	[Fact]
	public void FuelCapacityStopsAtRankTenAndNeedsTheCore() {
		// At rank 9 the next enlargement costs 100 core, well over the 5 held.
		using (GameRun run = new GameRun(Accounts(Bob.Replace("\"core\": 25", "\"core\": 5, \"fuelPlusRank\": 9")))) {
			string output = run.NewPlayer("Bob", "click Button_FuelPlus", "wait 0.5", "click Button_Yes", "wait 0.5");
			Assert.Contains("popup: Enlarge the fuel tank for 100 core?", output);
			Assert.Contains("popup: The purchase failed. Not enough currency.", output);
			Assert.Equal(new[] { 5, 30, 9 }, new[] { run.Account("Bob").core, run.Account("Bob").fuelMax, run.Account("Bob").fuelPlusRank });
			// Rank 10 is set on the server, and the restart shows that the cap is checked before
			// any price popup.
			run.Account("Bob").fuelPlusRank = 10;
			// No login commands: the nick and password saved on this device sign in again.
			output = run.Play("wait 1", "click Button_FuelPlus", "wait 0.5");
			Assert.Contains("popup: Already at the maximum.", output);
			Assert.DoesNotContain("popup: Enlarge", output);
		}
	}

	[Fact]
	public void TanksArePlacedMovedReleasedAndComeBackAfterARestart() {
		// Tank 1 is placed on tile 0 and moved to tile 4, then tank 2 goes to tile 1.
		using (GameRun run = Lobby(Accounts(Bob), out string output, "click Grid/1", "tap LobbyTankPosition0", "look",
			"tap LobbyTankPosition4", "click Grid/2", "tap LobbyTankPosition1", "look")) {
			output = output.Replace("\r", "");
			// Tank 1 alone: level 10 and power 10 + 10 x 1 = 20.
			Assert.Contains(Limits("1", "10/18", "20"), output);		// power: levels + 10 x stars
			// Both tanks: level 10 + 9 = 19 against the cap 18, power 19 + 10 x (1 + 2) = 49.
			Assert.Contains(Limits("4", "19/18", "49"), output);
			output = run.Play("wait 1", "look", "tap LobbyTankPosition0", "click ReleaseBtn0", "tap LobbyTankPosition4",
				"click ReleaseBtn4", "look", "click Button_All_Release", "look").Replace("\r", "");
			// The scene load and each look begin with scene: Deploy, so looks[2] is the first look
			// with the release clicks after it, looks[3] follows the tile 4 release and looks[4]
			// Button_All_Release.
			string[] looks = output.Split("scene: Deploy");
			Assert.Contains(Limits("4", "19/18", "49"), looks[2]);
			Assert.Contains("error: no active ReleaseBtn0", looks[2]);		// tile 0 was left by the move
			// Only tank 2 remains: level 9 and power 9 + 10 x 2 = 29.
			Assert.Contains(Limits("3", "9/18", "29"), looks[3]);
			Assert.Contains(Limits("0", "0/18", "0"), looks[4]);
			// A fresh start after the release of all tanks still shows an empty formation.
			Assert.Contains(Limits("0", "0/18", "0"), run.Play("wait 1", "look").Replace("\r", ""));
		}
	}

	[Fact]
	public void ATankRaisedByATapComesDownWithItsTile() {
		// Runs in the test process so Transform positions can be read directly.
		using (GameRun run = new GameRun(Accounts(Bob))) {
			float[] heights = new float[3];
			run.InProcess("Bob", host => {
				foreach (string line in new[] { "wait 1.5", "click UI_Lobby/UI_RollBook/Button_Close", "click Grid/1", "tap LobbyTankPosition0" })
					host.Execute(line);
				// The placed tank is the tile's one child whose name ends in (Clone).
				Transform tile = GameObject.Find("LobbyTankPosition0").transform;
				Transform tank = tile.Cast<Transform>().Single(t => t.name.EndsWith("(Clone)"));
				for (int i = 0; i < 3; i++) {
					host.Execute("tap LobbyTankPosition0");		// off, then on again: the tank rises
					host.Execute("tap LobbyTankPosition0");
					heights[i] = tank.position.y - tile.position.y;
				}
			});
			// Equal heights after the first and third raise show that each lowering undoes its
			// raise instead of letting the offset build up; above 0.4 shows it really rose.
			Assert.Equal(heights[0], heights[2]);
			Assert.True(heights[0] > 0.4f);
		}
	}

	[Fact]
	public void TheBattleButtonChecksTanksThenLevelThenFuel() {
		// Fuel 0: battle with no tank, then with tanks 1 and 2 (level 19 over 18), then with tank
		// 2 alone and no fuel.
		using (GameRun run = Lobby(Accounts(Bob.Replace("\"fuel\": 10", "\"fuel\": 0")), out string output, "click Button_BATTLE",
			"click Grid/1", "tap LobbyTankPosition0", "click Grid/2", "tap LobbyTankPosition1", "click Button_BATTLE",
			"click ReleaseBtn1", "click Button_BATTLE", "wait 0.5")) {
			string[] popups = output.Split('\n').Where(l => l.StartsWith("popup: ")).ToArray();
			// The last three popups in order: no tank placed, level over the cap, then not enough
			// fuel.
			Assert.Equal(new[] { "NOT_ENOUGH_10", "NOT_ENOUGH_8", "NOT_ENOUGH_5" }.Select(k => "popup: " + Txt(k)),
				popups.Skip(popups.Length - 3).Select(p => p.TrimEnd()));
			Assert.DoesNotContain("scene: SelectMap", output);
			run.Account("Bob").fuel = 10;
			// With fuel 10 on the server the restart reaches SelectMap; the output is cut at the
			// first log: line, so later log text does not break EndsWith.
			Assert.EndsWith("scene: SelectMap", run.Play("wait 1", "click Button_BATTLE", "wait 0.5").Split("\nlog:")[0].Trim());
		}
	}

	[Fact]
	public void AdsGrantCoreUntilTheDailyLimit() {
		string[] ads = Enumerable.Range(0, 6).SelectMany(i => new[] { "click Button_Ads", "wait 0.5" }).ToArray();
		// Six ad clicks from core 25 end at 40: 25 + 5 x 3, and the sixth watch gives nothing.
		using (GameRun run = Lobby(Accounts(Bob), out string output, ads.Concat(new[] { "look" }).ToArray())) {
			Assert.Contains("popup: Thanks for watching! | 3", output);
			Assert.Contains("popup: No reward this time. | 5", output);
			Assert.Contains("Upbar_Core/Label: 40", output);
			Assert.Equal(40, run.Account("Bob").core);
		}
	}

	[Fact]
	public void TheForumFollowsTheSavedLanguage() {
		using (GameRun run = Lobby(Accounts(Bob), out string output, "click Button_Forum", "click Button_Option",
			"click Button_Korean", "wait 1", "click Button_Forum")) {
			// One url line for each Forum click; the second, after the switch to Korean, opens a
			// different address.
			Assert.Equal(new[] { "url: http://community.example/", "url: http://board.example/" },
				output.Split('\n').Where(l => l.StartsWith("url: ")).Select(l => l.TrimEnd()));
		}
	}

	[Fact]
	public void RankingListsEveryAccountByExpOnce() {
		string dave = "\"dave\": {\"passwd\": \"x\", \"exp\": 3}";
		// dave has no scenario step or tanks; the panel is opened twice, so the rows must not be
		// added a second time.
		using (GameRun run = Lobby(Accounts(Bob, Carol, dave), out string output, "click Button_Ranking", "wait 0.5",
			"click Button_Rank_Close", "click Button_Ranking", "wait 0.5", "look")) {
			Assert.Contains("InfoMe/RankLabel: 2", output);
			Assert.Contains("InfoMe/ExpLabel: 15", output);
			// Joins every row label in printed order; a duplicate row from the second opening
			// would lengthen this string and fail.
			string rows = string.Join(" ", Regex.Matches(output, @"ScrollView/Grid/(\d+)/(\w+)Label: (\w+)").Select(m => m.Groups[1] + m.Groups[2].Value + "=" + m.Groups[3]));
			Assert.Equal("001Rank=1 001Nick=carol 001Lv=10 001Exp=500 002Rank=2 002Nick=Bob 002Lv=2 002Exp=15 003Rank=3 003Nick=dave 003Lv=1 003Exp=3", rows);
		}
	}

	[Fact]
	public void MailFillsTheTabsAndGetsItems() {
		using (GameRun run = Lobby(Accounts(Bob), out string output, "look", "click Button_PostBox", "look", "click Tab_Fuel", "look",
			"click Tab_Wait", "look", "click Tab_Medal", "click ScrollView_Medal/Grid/2/Button_Get", "wait 0.5", "look",
			"click Tab_Gift", "click ScrollView_Gift/Grid/2/Button_Get", "click Button_Yes", "wait 0.5", "look")) {
			// looks[2] is the first lobby look; the later indexes follow the looks after opening
			// the mailbox, each tab and each collection, and each slice holds the popups that came
			// after its look.
			string[] looks = output.Replace("\r", "").Split("scene: Deploy");
			Assert.Contains("NewMark/Label: 4\n", looks[2]);		// three, and today's attendance reward
			Assert.Contains("ScrollView_Gift/Grid/2/InfoLabel: Campaign reward: Plain Supply Crate 1pcs", looks[3]);
			Assert.Contains("ScrollView_Fuel/Grid/2/InfoLabel: From carol: Fuel 5pcs", looks[4]);
			Assert.Contains("ScrollView_Wait/Grid/1/InfoLabel: Attendance reward: Gold 1000pcs", looks[5]);
			Assert.Contains("popup: You received Medal x10.", looks[5]);
			Assert.Contains("NewMark/Label: 3\n", looks[6]);
			Assert.Contains("Upbar_Medal/Label: 10\n", looks[6]);
			Assert.Contains("popup: Open the Plain Supply Crate?", looks[6]);
			Assert.Matches(@"popup: Plain Supply Crate opened: .+ x\d+", looks[6]);
			Assert.Contains("NewMark/Label: 2\n", looks[7]);
			// Serial 5 (medal) and 6 (crate) were taken; 7 stays and 8 is the attendance post the
			// server added.
			Assert.Equal(new[] { "7", "8" }, run.Account("Bob").posts.Select(p => p.serial));
		}
	}

	[Fact]
	public void MailIsBucketedByItemAndReplacedOnEachLoad() {
		TestGame.Load();
		HasPostList posts = new HasPostList();
		posts.SetHasPostData(JSON.Parse("[{\"serial\":\"a\"}]"));
		// The second load replaces the first: serial a appears in none of the dictionaries checked
		// below.
		posts.SetHasPostData(JSON.Parse("[" + string.Join(",", new[] { 10, 14, 18, 16, 15, 22, 1 }
			.Select(id => "{\"serial\":\"" + id + "\",\"itemID\":" + id + "}")) + "]"));
		// Keys keep their input order within each bucket; here items 10 and 14 go to gifts, 18 to
		// fuel, 16 to medals and the rest to the wait tab.
		Assert.Equal(new[] { "10", "14" }, posts.HasPostGiftDic.Keys);
		Assert.Equal(new[] { "18" }, posts.HasPostFuelDic.Keys);
		Assert.Equal(new[] { "16" }, posts.HasPostMedalDic.Keys);
		Assert.Equal(new[] { "15", "22", "1" }, posts.HasPostWaitDic.Keys);
	}

	[Fact]
	public void TheRollBookStampsANewDayAndThenGoesOnToTheTutorial() {
		// No lastLoginDay, so the login is a new day and stamp 7 follows the six already stamped.
		string step4 = "{\"Bob\": {\"passwd\": \"pw\", \"scenarioStep\": 4, \"rollBook\": 6}}";
		using (GameRun run = new GameRun(step4)) {
			string output = run.NewPlayer("Bob", "wait 1", "click UI_Lobby/UI_RollBook/Button_Close", "wait 0.5", "look");
			Assert.Contains("popup: Today's attendance reward: | Medal Recruit Order 1", output);
			GameServer.Account account = run.Account("Bob");
			Assert.Equal(7, account.rollBook);
			// The stamp's reward arrives as mail from uid 1 with item 2.
			Assert.Contains(account.posts, p => p.give_uid == "1" && p.itemID == 2);
			// Closed on a new day: the step-4 tutorial asks for its two tanks.
			Assert.Equal(5, account.scenarioStep);
			Assert.Equal(2, account.tanks.Count);
			// A restart on the same day shows no popup and does not stamp again.
			output = run.Play("wait 3");
			Assert.DoesNotContain("popup:", output);
			Assert.Equal(7, run.Account("Bob").rollBook);
		}
	}

	[Fact]
	public void SettingsVolumePushLanguageAndLogout() {
		// Twelve downs from the saved 7 would pass zero, so the label at 0 shows the floor holds
		// and one up gives 1.
		string[] volume = new[] { "click Button_Option" }.Concat(Enumerable.Repeat("click Button_Down", 12)).Concat(new[] { "look", "click Button_Up", "look" }).ToArray();
		using (GameRun run = Lobby(Accounts(Bob), out string output, "click Button_Option", "click Button_Down", "click Button_Down",
			"click Button_Down", "look", "click Button_Push", "click Button_Korean", "wait 1", "look")) {
			Assert.Contains("VolumeLabel/Label: 7", output);
			Assert.Contains("Upbar_Limit/Fuel: 연료 0", output);
			// One Push click turns the server's pushMsgOn off; the click in the second run turns
			// it back on.
			Assert.Equal(0, run.Account("Bob").pushMsgOn);
			output = run.Play(new[] { "wait 1", "click Button_Option", "look", "click Button_Push", "click Button_English", "wait 1", "look" }
				.Concat(volume).Concat(new[] { "click Button_Logout", "wait 1" }).ToArray()).Replace("\r", "");
			Assert.Contains("VolumeLabel/Label: 7\n", output);		// kept from the last start
			Assert.Contains("Upbar_Limit/Fuel: Fuel 0", output);
			Assert.Contains("VolumeLabel/Label: 0\n", output);
			Assert.Contains("VolumeLabel/Label: 1\n", output);		// one up from the floor
			Assert.Equal(1, run.Account("Bob").pushMsgOn);
			// Logout ends at the Login scene, and the next start stops there too, so the saved
			// login was cleared.
			Assert.EndsWith("scene: Init\nscene: Login", output.Trim());
			Assert.StartsWith("scene: Init\nscene: Login", run.Play("wait 1").Replace("\r", ""));
		}
	}

	[Fact]
	public void LeaveRemovesTheAccountAndFreesTheNick() {
		// Leave asks to confirm, deletes the server account and returns to Login.
		using (GameRun run = Lobby(Accounts(Bob), out string output, "click Button_Option", "click Button_Leave", "click Button_Yes", "wait 1")) {
			Assert.Contains("popup: Delete your account?", output);
			Assert.EndsWith("scene: Init\nscene: Login", output.Replace("\r", "").Trim());
			Assert.Null(run.Account("Bob"));
			// A new player with the freed nick starts again at scenario step 0 and the intro.
			Assert.EndsWith("scene: Scenario_Intro", run.NewPlayer("Bob").Trim());
			Assert.Equal(0, run.Account("Bob").scenarioStep);
		}
	}

	[Fact]
	public void FormationAndVolumeAreKeptPerNick() {
		// Bob places tank 1 and lowers the volume to 9, logs out, and carol logs in on the same
		// device.
		using (GameRun run = Lobby(Accounts(Bob, Carol), out string output, "click Grid/1", "tap LobbyTankPosition0",
			"click Button_Option", "click Button_Down", "click Button_Logout", "wait 1", "click Button_Text1", "click Button_Text2",
			"click Button_Text3", "type Input_nick carol", "type Input_pass pw", "click Button_OK", "wait 2.5",
			"click UI_Lobby/UI_RollBook/Button_Close", "click Button_Option", "look", "click Button_Logout", "wait 1")) {
			output = output.Replace("\r", "");
			Assert.Contains("Upbar_Nick/Label: Lv.1 carol", output);
			Assert.Contains(Limits("0", "0/9", "0"), output);		// carol's tank 1 stands nowhere
			Assert.Contains("VolumeLabel/Label: 10", output);
			// Bob logs in again on this device and gets back his own tile and volume 9, not
			// carol's 10.
			output = run.NewPlayer("Bob", "click Button_Option", "look").Replace("\r", "");
			Assert.Contains(Limits("1", "10/18", "20"), output);
			Assert.Contains("VolumeLabel/Label: 9", output);
		}
	}

	[Fact]
	public void TheLockGoesThroughTheServerAndKeepsTheTankFromTheGarage() {
		// Locks tank 2 in the lobby, then in the garage picks 0990 (tank 1, lv 10) as target and
		// 0991 (tank 2, lv 9) as material.
		using (GameRun run = Lobby(Accounts(Bob), out string output, "click 2/LockBtn", "wait 0.5", "click Button_GARAGE",
			"wait 1", "click Grid/0990", "wait 1", "click Grid/0991", "wait 0.5")) {
			Assert.Equal(1, run.Account("Bob").tanks.Find(t => t.birthID == 2).resLock);
			Assert.Contains("popup: This tank is locked and cannot be used as material.", output);
			// The lock button toggles: a second click after a restart sets resLock back to 0 on
			// the server.
			run.Play("wait 1", "click 2/LockBtn", "wait 0.5");
			Assert.Equal(0, run.Account("Bob").tanks.Find(t => t.birthID == 2).resLock);
		}
	}
}
