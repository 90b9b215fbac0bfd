using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The tank lottery (scene Gettank) and the garage (scene Garage): recruiting, garage extension,
/// build-up, booster chips and limit break, played through the host against the server stand-in.
/// </summary>
public class GarageLotteryTests {

	/// <summary>
	/// Loads the tables before each test, so Txt and GetTankInfo in the assertions have data to
	/// read.
	/// </summary>
	public GarageLotteryTests() {
		TestGame.Load();
	}

	/// <summary>
	/// Clicks Button_Text1 to 3, then types nick bob and password pw, matching the passwd that Bob
	/// writes, and waits for the lobby.
	/// </summary>
	static readonly string[] Login = { "wait 0.5", "click Button_Text1", "click Button_Text2", "click Button_Text3",
		"type Input_nick bob", "type Input_pass pw", "click Button_OK", "wait 1" };

	/// <summary>Player bob, logged in already today (no roll book), with these account fields.</summary>
	static string Bob(string fields, int step = 13) {
		// fields is inserted raw after a comma, so it must be one or more JSON members with no
		// braces; Bob("\"gold\": 50") gives {"bob": {..., "gold": 50}}. step defaults to 13 unless
		// a test passes a lower one.
		return "{\"bob\": {\"passwd\": \"pw\", \"scenarioStep\": " + step + ", \"lastLoginDay\": \"" + DateTime.Now.ToString("yyyy-MM-dd")
			+ "\", " + fields + "}}";
	}

	/// <summary>An owned tank in the accounts file; its garage icon is named by level (1000 - lv, four digits).</summary>
	static string Tank(int model, int birthID, int star, int lv, int resLock = 0) {
		// atk is 30 + lv, so a lv 10 tank starts at atk 40 and is clicked as 0990; a lv 100 tank
		// is 0900.
		return "{\"id\": " + model + ", \"birthID\": " + birthID + ", \"star\": " + star + ", \"lv\": " + lv
			+ ", \"atk\": " + (30 + lv) + ", \"def\": 10, \"hp\": 100, \"resLock\": " + resLock + "}";
	}

	static string Tanks(params string[] tanks) {
		return "\"tanks\": [" + string.Join(", ", tanks) + "]";
	}

	static string Play(GameRun run, params string[] commands) {
		// Prepends Login and removes \r, so assertions can match \n line ends on any platform.
		return run.Play(Login.Concat(commands).ToArray()).Replace("\r", "");
	}

	static int Count(string output, string text) {
		// Escapes the text, so popups holding . or ? are counted literally.
		return Regex.Matches(output, Regex.Escape(text)).Count;
	}

	static string Txt(string key) {
		// Expected strings come from the same text table the game reads, so they follow its
		// English texts.
		return StaticDataManager.GetTxtLocalizeInfo(key).txt;
	}

	[Fact]
	public void RecruitsRevealTheTanksAndBringThemToTheLobby() {
		// bob starts with no tanks, one item-1 voucher and a 50-tank garage, so every draw has
		// room.
		using (GameRun run = new GameRun(Bob("\"gold\": 3000, \"medal\": 300, \"core\": 100, \"cargoCount\": 50, \"items\": {\"1\": 1}"))) {
			string output = Play(run, "click Button_Tank_Lottery", "wait 1", "click Button_Gold1", "click Button_Back", "wait 5", "look",
				"click Button_OK", "wait 2", "click Button_Medal10", "wait 16", "look", "click Button_OK_10", "wait 2",
				"click Button_Core10", "wait 1", "click Button_Back", "wait 1", "look");
			GameServer.Account account = run.Account("bob");
			// Trace: the Gold1 draw spends the voucher, so gold stays 3000; Medal10 takes medal
			// from 300 to 30; the Core10 refusal leaves core at 100; 1 + 10 draws make eleven
			// tanks.
			Assert.Equal(new[] { 3000, 30, 100, 11 }, new[] { account.gold, account.medal, account.core, account.tanks.Count });	// the voucher first
			Assert.False(account.items.ContainsKey(1));
			GameServer.Tank first = account.tanks[0];
			TankDB.TankInfo info = StaticDataManager.GetTankInfo(first.id, true);
			// The type labels are indexed by the TANK_TYPE value, so this array must follow the
			// enum's order.
			Assert.Contains("GetTankState/state: " + Txt(info.name) + " | " + Txt(new[] { "ATTACKER", "HUNTER", "DESTROY" }[(int)info.type])
				+ " | ATK " + first.atk + " | DEF " + first.def + " | HP " + first.hp + "\n", output);
			Assert.Contains("GetTankState/Info: " + Txt(info.description) + "\n", output);
			// Each of the ten icons from the ten-draw prints its own state line.
			Assert.Equal(10, Enumerable.Range(0, 10).Count(i => output.Contains("GetTankState_10/TankIcon" + i + "/state: ")));
			Assert.Contains("popup: Not enough currency to recruit.", output);
			// Only the last Deploy scene, after Back from Gettank, is counted: all eleven drawn
			// tanks at level 1.
			string lobby = output.Substring(output.LastIndexOf("scene: Deploy"));
			Assert.Equal(11, Regex.Matches(lobby, @"TankListPlate/Scroll View/Grid/\d+/LevelLabel: Lv. 1\n").Count);
		}
	}

	[Fact]
	public void TheGarageGrowsFromGettankAndFromItsPlusSlot() {
		// A garage of 2 with one tank cannot take a ten-draw, so the extension popup appears
		// before any draw.
		using (GameRun run = new GameRun(Bob("\"gold\": 5500, \"cargoCount\": 2, " + Tanks(Tank(3, 1, 1, 10))))) {
			// Names of tank icons are 1000 - lv, at most 0999 for lv 1, so 1001 is not a tank here
			// and reaches the plus slot.
			string output = Play(run, "click Button_Tank_Lottery", "wait 1", "click Button_Gold10", "wait 1", "click Button_Yes", "wait 1",
				"click Button_Back", "wait 1", "click Button_GARAGE", "wait 1", "look", "click 1001", "wait 1", "click Button_Yes", "wait 1");
			Assert.Contains("popup: The garage holds 2 tanks, but 11 are needed. | Extend the garage for 5000 Gold?", output);
			Assert.Contains("TankCountLabel: Garage 1/7\n", output);
			Assert.Contains("popup: Extend the garage for 10000 Gold?", output);
			Assert.Contains("popup: Not enough currency to extend the garage.", output);
			GameServer.Account account = run.Account("bob");
			// 5500 - 5000 for the first extension leaves 500, which cannot pay the 10000 second
			// one; cargoCount grew from 2 to 7 and cargoLv to 1.
			Assert.Equal(new[] { 500, 7, 1 }, new[] { account.gold, account.cargoCount, account.cargoLv });
		}
	}

	[Fact]
	public void BuildUpRaisesTheTankAndUsesUpTheMaterial() {
		// Tank 2 (lv 3, star 2) is first placed on lobby tile 0, so the test also sees the lobby
		// drop it once it is used as material on 0990.
		using (GameRun run = new GameRun(Bob("\"gold\": 5000, " + Tanks(Tank(3, 1, 1, 10), Tank(4, 2, 2, 3))))) {
			string output = Play(run, "click 2", "tap LobbyTankPosition0", "wait 1", "look", "click Button_GARAGE", "wait 1",
				"click 0990", "wait 2", "click 0997", "wait 1", "click Btn_BuildUp", "wait 5", "look", "click Button_Back", "wait 1", "look");
			GameServer.Account account = run.Account("bob");
			GameServer.Tank tank = account.tanks.Single();
			Assert.Equal(new[] { 1, 16, 4900 }, new[] { tank.birthID, tank.lv, account.gold });	// 4 for the star gap, 2 for lv 3
			Assert.Contains("BuildUpTankState/Message: Upgrade complete!\n", output);
			Assert.Contains("BuildUpTankState/TankIcon/LevelLabel: Lv. 16\n", output);
			// The gain shown is the new atk less the starting 40 of a lv 10 tank (30 + 10).
			Assert.Contains("BuildUpTankState/AddLabel_A: +" + (tank.atk - 40) + "\n", output);
			Assert.Contains("BuildUpInfo/InfoLabel: Panzer III | Attacker | ATK " + tank.atk + " | DEF " + tank.def + " | HP " + tank.hp + "\n", output);
			Assert.Contains("TankCountLabel: Garage 1/20\n", output);
			// Splitting on the Garage scene separates the lobby looks before and after the
			// build-up: the first still holds the material on tile 0, the last shows level 0 and
			// no grid entry 2.
			string[] lobbies = output.Split("scene: Garage");
			Assert.Contains("Upbar_Limit/Level: Level 3/9\n", lobbies[0]);		// the material on a tile
			Assert.Contains("Upbar_Limit/Level: Level 0/9\n", lobbies.Last());
			Assert.DoesNotContain("Grid/2/", lobbies.Last());
		}
	}

	[Fact]
	public void BoosterUpgradeSpendsTheChosenChips() {
		// Same target and material as the plain build-up, plus ten each of items 19, 20 and 22 and
		// none of the life chip.
		using (GameRun run = new GameRun(Bob("\"gold\": 5000, \"items\": {\"19\": 10, \"20\": 10, \"22\": 10}, " + Tanks(Tank(3, 1, 1, 10), Tank(4, 2, 2, 3))))) {
			string output = Play(run, "click Button_GARAGE", "wait 1", "click 0990", "wait 2", "click 0997", "wait 1",
				"click Btn_BoosterUp", "wait 1", "look", "click Btn_Sel_Spear", "click Btn_Sel_Shield", "click Btn_Sel_Life",
				"click Btn_Sel_Perfect", "click Btn_BoosterUp_OK", "wait 5");
			// Spear shows 10 held and life 0 held, read right after the booster panel opens.
			Assert.Contains("LabelSpearCount: Spear Chip 6/10\n", output);
			Assert.Contains("LabelLifeCount: Life Chip 6/0\n", output);
			GameServer.Account account = run.Account("bob");
			// The same lv 16 as the plain build-up of this pair, so here the chips change only
			// which items are spent.
			Assert.Equal(16, account.tanks.Single().lv);
			// Shield replaced spear, life (none owned) could not replace shield, perfect goes beside it.
			Assert.Equal(new[] { 10, 4, 4 }, new[] { account.items[19], account.items[20], account.items[22] });
		}
	}

	[Fact]
	public void ABoosterUpgradeRefusedForGoldLeavesNoChipsToThePlainOne() {
		// 0980 is the lv 20 star 2 tank, 0990 the lv 10 star 1 tank and 0997 the lv 3 material;
		// gold 200 is enough for a star 1 upgrade only.
		using (GameRun run = new GameRun(Bob("\"gold\": 200, \"items\": {\"19\": 10}, " + Tanks(Tank(4, 1, 2, 20), Tank(3, 2, 1, 10), Tank(3, 3, 1, 3))))) {
			string output = Play(run, "click Button_GARAGE", "wait 1", "click 0980", "wait 2", "click 0997", "wait 1", "click Btn_BoosterUp",
				"wait 1", "click Btn_Sel_Spear", "click Btn_BoosterUp_OK", "wait 1", "click PopupBoxCtrl/Button_OK", "click Button_ListBack",
				"wait 2", "click 0990", "click Btn_BuildUp", "wait 5");
			Assert.Contains("popup: Not enough gold to upgrade.", output);		// star 2 costs 300
			GameServer.Account account = run.Account("bob");
			// Trace: tank 2 takes lv 10 + 2 from the lv 3 material and costs 100, so gold 200
			// falls to 100; spear stays 10 because the refused booster attempt passed no chips on
			// to the plain build-up.
			Assert.Equal(new[] { 100, 12, 10 }, new[] { account.gold, account.tanks.Single(t => t.birthID == 2).lv, account.items[19] });
		}
	}

	[Fact]
	public void LimitBreakRaisesTheStarWithTheSameModel() {
		// birthID 4 and 1 are both lv 100 model 3; the model 4 tank 2 tests the wrong-model
		// refusal and birthID 6 (lv 200, 0800) is only visited.
		using (GameRun run = new GameRun(Bob("\"gold\": 1500, \"medal\": 20, "
			+ Tanks(Tank(3, 4, 1, 100), Tank(3, 1, 1, 100), Tank(4, 2, 2, 3), Tank(3, 6, 2, 200))))) {
			// The two tanks of level 100 are both named 0900: the second (birthID 1) is picked as 0900#2.
			string output = Play(run, "click Button_GARAGE", "wait 1", "click 0900#2", "wait 2", "look", "click 0997", "click 0900",
				"click Btn_BuildUp", "wait 5", "look", "click Button_ListBack", "wait 2", "click 0800", "click Button_ListBack", "wait 2",
				"click 0900", "click Btn_BuildUp", "wait 1");
			Assert.Contains("Btn_BuildUp/TitleLabel: Limit Break\n", output);
			Assert.Contains("Priceabel: Medal : 10 | Gold : 1000\n", output);
			Assert.Contains("popup: Limit break needs a material tank of the same model.", output);
			Assert.Contains("BuildUpTankState/Message: Limit break complete! One more star.\n", output);
			Assert.Contains("BuildUpTankState/TankIcon/StarLabel: 2\n", output);
			Assert.Contains("popup: Not enough medals or gold for the limit break.", output);	// star 2 needs 30 medals
			GameServer.Account account = run.Account("bob");
			// birthID 4 was used up as material; the model 4 tank refused as material stays.
			Assert.Equal(new[] { 1, 2, 6 }, account.tanks.Select(t => t.birthID).ToArray());
			// 1500 - 1000 gold and 20 - 10 medals for the single limit break; tank 1 keeps lv 100
			// and gains a star, and the second attempt spends nothing.
			Assert.Equal(new[] { 2, 100, 500, 10 }, new[] { account.tanks[0].star, account.tanks[0].lv, account.gold, account.medal });
		}
	}

	[Fact]
	public void ADrawUsesTheVouchersFirstAndNeedsRoomForEveryTank() {
		// cargoCount 11 with one tank leaves exactly ten free slots: enough for the ten-draw, none
		// for the single draw after it.
		using (GameRun run = new GameRun(Bob("\"gold\": 2190, \"cargoCount\": 11, \"items\": {\"1\": 3}, " + Tanks(Tank(3, 1, 1, 10))))) {
			string output = Play(run, "click Button_Tank_Lottery", "wait 1", "click Button_Gold10", "wait 16", "click Button_OK_10", "wait 2",
				"click Button_Gold1", "wait 1", "look");
			GameServer.Account account = run.Account("bob");
			// 2190 - 1890 = 300; the three vouchers cover three of the ten draws.
			Assert.Equal(new[] { 300, 11 }, new[] { account.gold, account.tanks.Count });	// 2700 / 10 * 7 for the draws with no voucher
			Assert.False(account.items.ContainsKey(1));
			Assert.Contains("Grade_Gold/Quantity/Info: 0\n", output);
			Assert.DoesNotContain("popup: The garage holds 2", output);		// ten free slots are room enough
			Assert.Contains("popup: The garage holds 11 tanks, but 12 are needed.", output);
		}
	}

	[Fact]
	public void ARefusedOrTopExtensionLeavesGettankWorking() {
		// The top level is 10, so cargoLv 9 leaves room for one extension only.
		using (GameRun run = new GameRun(Bob("\"core\": 200, \"cargoCount\": 2, \"cargoLv\": 9, " + Tanks(Tank(3, 1, 1, 10)))))
		using (Process game = run.Start()) {
			GameRun.Send(game, Login.Concat(new[] { "click Button_Tank_Lottery", "wait 1", "click Button_Gold10", "wait 1" }).ToArray());
			string output = GameRun.ReadUntil(game, "popup: The garage holds");
			// Core is zeroed after the extension popup shows but before Yes, so the game offers
			// the extension and the server then refuses it.
			run.Account("bob").core = 0;		// spent on another device
			GameRun.Send(game, "click Button_Yes", "wait 1", "look");
			output += GameRun.ReadUntil(game, "popup: Not enough core.");
			run.Account("bob").core = 200;
			// With core 200 restored, the first Yes extends the garage; the second Gold10 then
			// meets a garage that is already at level 10.
			output += GameRun.Finish(game, "click Button_Gold10", "wait 1", "click Button_Yes", "wait 1", "click Button_Gold10", "wait 1",
				"click Button_Yes", "wait 1", "click Button_Back", "wait 1");
			output = output.Replace("\r", "");
			Assert.Contains("Extend the garage for 200 Core?", output);
			Assert.Contains("label UI_Gettank/PopupBoxCtrl/PopupBox/MsgLabel: Not enough core.\n", output);
			Assert.Contains("popup: The garage is already at its largest.", output);
			Assert.DoesNotContain("exception", output);
			// Back still reaches the lobby after the top-level popup, so Gettank keeps working
			// after both refusals.
			Assert.True(output.LastIndexOf("scene: Deploy") > output.IndexOf("already at its largest"));
			// The second Yes spent the 200 core and took cargoLv from 9 to 10 and cargoCount from
			// 2 to 7; the last try changed nothing.
			Assert.Equal(new[] { 0, 7, 10 }, new[] { run.Account("bob").core, run.Account("bob").cargoCount, run.Account("bob").cargoLv });
		}
	}

	[Fact]
	public void TanksAtTheirLimitsAndShortGoldAreRefused() {
		using (GameRun run = new GameRun(Bob("\"gold\": 50, "
			+ Tanks(Tank(3, 1, 1, 10), Tank(3, 5, 3, 300), Tank(1, 6, 4, 250), Tank(3, 7, 1, 1))))) {
			// 0750 is the lv 250 star 4 tank and 0700 the lv 300 star 3 tank, each refused as a
			// target; then 0990 with material 0999 meets the 100-gold price with 50.
			string output = Play(run, "click Button_GARAGE", "wait 1", "click 0750", "click PopupBoxCtrl/Button_OK", "click 0700",
				"click 0990", "wait 2", "click 0999", "click Btn_BuildUp", "wait 1");
			Assert.Equal(2, Count(output, "popup: This tank cannot be upgraded any further."));	// star over maxGrade; lv at maxGrade*100
			Assert.Contains("popup: Not enough gold to upgrade.", output);
			// Gold and all four tanks are unchanged, so none of the refusals spent anything.
			Assert.Equal(new[] { 50, 4 }, new[] { run.Account("bob").gold, run.Account("bob").tanks.Count });
		}
	}

	[Fact]
	public void ATankAtItsLevelCapSwitchesToLimitBreakWhichWaitsForStep11() {
		// Step 8 is below 11; 0900 is the lv 100 star 1 tank at its cap, 0999 the lv 1 material
		// and 0990 a lv 10 tank that can still level.
		using (GameRun run = new GameRun(Bob("\"gold\": 5000, \"medal\": 100, " + Tanks(Tank(3, 4, 1, 100), Tank(3, 7, 1, 1), Tank(3, 1, 1, 10)), 8))) {
			string output = Play(run, "click Button_GARAGE", "wait 1", "click 0900", "wait 2", "click 0999", "click Btn_BoosterUp", "look",
				"click Btn_BuildUp", "wait 1", "click Button_ListBack", "wait 2", "click 0990", "look", "click Btn_BoosterUp", "wait 1", "look");
			// Each look prints scene: Garage then its label lines, so looks[1] to looks[3] are the
			// three looks in command order and looks[0] is everything before them.
			string[] looks = output.Split("scene: Garage\nlabel");
			Assert.Contains("Btn_BuildUp/TitleLabel: Limit Break\n", looks[1]);
			Assert.Contains("disabled: Btn_BoosterUp", output);
			Assert.Contains("popup: Limit break opens later in the campaign.", output);
			Assert.Contains("Btn_BuildUp/TitleLabel: Upgrade\n", looks[2]);
			Assert.Contains("Priceabel: Gold : 100\n", looks[2]);
			Assert.Contains("LabelSpearCount: Spear Chip 1/0\n", looks[3]);		// the material kept, the booster open again
			// Nothing was spent: the capped tank keeps star 1 and lv 100, and all three tanks
			// remain.
			Assert.Equal(new[] { 1, 100, 3 }, new[] { run.Account("bob").tanks[0].star, run.Account("bob").tanks[0].lv, run.Account("bob").tanks.Count });
		}
	}
}
