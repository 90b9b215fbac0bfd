using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The shop and the tank guide, reached from the lobby by a player past the tutorials.
/// </summary>
public class ShopGuideTests {

	/// <summary>
	/// Step 12 lets the lobby open without tutorial overlays.
	/// </summary>
	const string Buyer = "{\"buyer\": {\"passwd\": \"pw\", \"scenarioStep\": 12, \"core\": 40}}";

	public ShopGuideTests() {
		TestGame.Load();
	}

	[Fact]
	public void ShopListsEveryTabAndBuysFromTheServer() {
		using (GameRun run = new GameRun(Buyer)) {
			string output = run.NewPlayer("buyer", "click Button_Shop", "wait 1", "look", "click Goods101/BuyBtn", "wait 1",
				"click Tab_Fuel", "look", "click Tab_Core", "look", "click Tab_Medal", "look",
				"click Tab_Booster", "click Goods19/BuyBtn", "wait 1", "look", "click Button_Back", "wait 1");
			string[] tabs = { "Coin", "Fuel", "Core", "Medal", "Booster" };
			// The tabs array must follow the order of the shopTab values, as it is indexed by
			// them.
			foreach (ShopDB.GoodsInfo goods in StaticDataManager.GetGoodsInfoDict().Values)
				Assert.Contains("ScrollView_" + tabs[(int)goods.shopTab] + "/Grid/Goods" + goods.id + "/NameLabel: ", output);
			Assert.Contains("log: ads: banner open", output);
			// From 3,000 gold, buying with 10 core leaves 30 core.
			Assert.Contains("Upbar_Gold/Label: 8,000", output);		// 5,000 gold for 10 core
			Assert.Contains("Upbar_Core/Label: 30", output);
			Assert.Contains("Upbar_Medal/Label: 10", output);		// a spear chip for 20 medal
			Assert.Contains("LabelBoosterCount: Chips owned - Spear 1 / Shield 0", output);
			// Carriage returns are stripped so the check also holds with Windows line ends.
			Assert.EndsWith("log: ads: banner closed\nscene: Deploy", output.TrimEnd().Replace("\r", ""));
			GameServer.Account account = run.Account("buyer");
			// The server's account must match what the upbar showed.
			Assert.Equal(new[] { 8000, 30, 10, 1 }, new[] { account.gold, account.core, account.medal, account.items[19] });
		}
	}

	[Fact]
	public void TooLittleMoneyIsRefused() {
		using (GameRun run = new GameRun(Buyer)) {
			string output = run.NewPlayer("buyer", "click Button_Shop", "wait 1", "click Goods103/BuyBtn", "wait 1");
			Assert.Contains("popup: " + StaticDataManager.GetTxtLocalizeInfo("NOT_ENOUGH_2").txt, output);
			// The refused buy leaves both amounts at their starting values.
			Assert.Equal(new[] { 3000, 40 }, new[] { run.Account("buyer").gold, run.Account("buyer").core });
		}
	}

	/// <summary>
	/// The game runs in the test process here, so the test itself can report the purchase the
	/// billing stand-in never does.
	/// </summary>
	[Fact]
	public void CashGoodsStayUnpaidUntilAPurchaseIsReported() {
		using (GameRun run = new GameRun(Buyer)) {
			string output = run.InProcess("buyer", host => {
				foreach (string line in new[] { "wait 1", "click Button_Shop", "wait 1", "click Tab_Core", "click Goods121/BuyBtn", "click Goods123/BuyBtn", "wait 1" })
					host.Execute(line);
				// Neither cash purchase has changed the core yet.
				Assert.Equal(40, run.Account("buyer").core);
				Soomla.Store.StoreEvents.OnMarketPurchase(new Soomla.Store.PurchasableVirtualItem("core_123"), "token", new Dictionary<string, string>(), "{\"orderId\":\"1\"}");
				host.Execute("wait 1");
				host.Execute("look");
			});
			Assert.Contains("billing: purchase of core_121 cancelled (unpaid)", output);
			Assert.Contains("billing: purchase of core_123 cancelled (unpaid)", output);
			// 40 core plus 120 from the reported purchase gives 160.
			Assert.Contains("Upbar_Core/Label: 160", output);
			Assert.Equal(160, run.Account("buyer").core);
		}
	}

	[Fact]
	public void GuideListsEveryTankByTypeAndShowsTheOneChosen() {
		// The player owns no tank: a model id looked up as an owned tank's id finds nothing.
		using (GameRun run = new GameRun("{\"guide\": {\"passwd\": \"pw\", \"scenarioStep\": 12}}")) {
			string output = run.NewPlayer("guide", "click Button_Tank_Guide", "wait 1", "look", "click ButtonHunter", "look",
				"click ButtonDestroyer", "look", "click Tank15", "wait 3", "look", "click Button_Back", "wait 1");
			// Indexed by tank.type, so its order must match the type values.
			string[] tabs = { "Attacker", "Hunter", "Destroyer" };
			foreach (TankDB.TankInfo tank in StaticDataManager.GetTankInfoDict().Values)
				Assert.Contains("ScrollView_" + tabs[(int)tank.type] + "/Grid/Tank" + tank.id + "/", output);
			Assert.Contains("InfoLabel: Panzer II  Attacker | ATK 28  DEF 9  HP 110 |  | A small light tank", output);
			Assert.Contains("InfoLabel: SU-152  Destroyer | ATK 39  DEF 19  HP 195 |  | A huge shell", output);
			// Back leaves the guide for the lobby scene.
			Assert.EndsWith("scene: Deploy", output.TrimEnd());
		}
	}
}
