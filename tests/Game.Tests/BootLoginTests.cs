using System.Diagnostics;
using System.Linq;
using Xunit;

/// <summary>
/// The start, the login, the opening story and a lost connection, played through the host.
/// </summary>
public class BootLoginTests {

	const string Step1 = "{\"Tiger\": {\"passwd\": \"pw\", \"scenarioStep\": 1}}";

	static string[] Clicks(string name, int count) {
		return Enumerable.Repeat("click " + name, count).ToArray();
	}

	[Fact]
	public void BootShowsTheNoticeAndAsksForALogin() {
		using (GameRun run = new GameRun()) {
			string output = run.Play("wait 0.5", "look");
			Assert.StartsWith("scene: Init\nscene: Login\n", output.Replace("\r", ""));
			Assert.Contains("label NotifyCtl/NotifyLabel: Welcome, commander.", output);
		}
	}

	[Fact]
	public void TermsThenANewNickLogsIn() {
		using (GameRun run = new GameRun()) {
			// The terms cover lies in front of the form until all three are accepted.
			string output = run.Play("wait 0.5", "type Input_nick Tiger", "type Input_pass pw", "click Button_OK", "wait 1");
			Assert.Contains("covered: Input_nick\ncovered: Input_pass\ncovered: Button_OK\n", output.Replace("\r", ""));
			Assert.Null(run.Account("Tiger"));
			output = run.Play("wait 0.5", "click Button_Text1", "click Button_Text2", "look", "click Button_Text3", "look",
				"click Button_OK", "type Input_pass pw", "type Input_nick Ti ger", "click Button_OK", "wait 0.5",
				"click PopupBoxCtrl/Button_OK", "type Input_nick Tiger", "click UI_Login/Button_OK", "wait 1");
			string[] looks = output.Split("scene: Login");
			Assert.Contains("disabled: Button_OK", looks[3]);
			Assert.Contains("label UI_Login/text_bg/", looks[2]);
			Assert.DoesNotContain("label UI_Login/text_bg/", looks[3]);
			Assert.Contains("popup: A nickname cannot contain spaces.", output);
			Assert.Null(run.Account("Ti ger"));
			Assert.EndsWith("scene: Scenario_Intro", output.Trim());
			Assert.Equal(0, run.Account("Tiger").scenarioStep);
		}
	}

	[Fact]
	public void IntroThenTwentyFiveLinesThenDeploy() {
		using (GameRun run = new GameRun()) {
			run.NewPlayer("Tiger");
			// Line 0 is typed out by the first look; the message box's Button_Next_Scenario then goes
			// on, and a click on a line still typing shows it whole: two clicks a line.
			string output = run.Play(new[] { "wait 0.5", "click Button_GoDeploy", "wait 8", "look" }
				.Concat(Clicks("Button_Next_Scenario", 48)).Concat(new[] { "look", "click Button_Next_Scenario", "wait 2", "look" }).ToArray());
			string[] looks = output.Split("scene: Scenario_Intro");
			Assert.Contains("messageBox/Label: Jane: Commander Tiger? Welcome", looks[2]);
			Assert.Contains("messageBox/Label: Pip: Iron Company, ready to roll!", looks[3]);
			Assert.Contains("scene: Deploy", looks[3]);
			Assert.Equal(1, run.Account("Tiger").scenarioStep);
		}
	}

	[Fact]
	public void ALostServerOffersARestartIntoInit() {
		using (GameRun run = new GameRun(Step1)) {
			run.NewPlayer("Tiger");
			using (Process game = run.Start()) {
				GameRun.ReadUntil(game, "scene: Deploy");
				run.Server.Stop();
				string output = GameRun.Finish(game, "click Button_Ranking", "wait 9.5", "look", "wait 1",
					"click PopupBoxCtrl/Button_OK", "wait 1", "look");
				string[] parts = output.Split("popup: Connection with the server has been lost.");
				Assert.Equal(2, parts.Length);
				Assert.DoesNotContain("popup:", parts[0]);
				Assert.Contains("scene: Init", parts[1]);
				Assert.Contains("label Label_StatusMessage: Network event eType = Disconnected", parts[1]);
			}
		}
	}

	[Fact]
	public void LoginBranches() {
		using (GameRun run = new GameRun(Step1)) {
			// A known nick with another password: the mismatch popup, and nothing is saved.
			string output = run.Play("wait 0.5", "click Button_Text1", "click Button_Text2", "click Button_Text3",
				"type Input_nick Tiger", "type Input_pass bad", "click Button_OK", "wait 1");
			Assert.Contains("popup: ERROR!", output);
			Assert.DoesNotContain("scene: Deploy", output);
			// The right password past the intro: Deploy; the next start logs in by itself.
			output = run.NewPlayer("Tiger");
			Assert.DoesNotContain("popup:", output);
			Assert.Contains("scene: Deploy", output);
			Assert.StartsWith("scene: Init\nscene: Deploy\n", run.Play("wait 0.5").Replace("\r", ""));
			// The saved password no longer fits: Init hands on to Login, which shows the mismatch.
			run.Account("Tiger").passwd = "new";
			output = run.Play("wait 1");
			Assert.StartsWith("scene: Init\nscene: Login\n", output.Replace("\r", ""));
			Assert.Contains("popup: ERROR!", output);
		}
	}
}
