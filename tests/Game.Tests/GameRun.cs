using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// A player's session: the server stand-in in the test process on a free loopback port, and the
/// game started as its own program (fresh static state) with its own PlayerPrefs file, driven by
/// the host's typed commands. Play can be called again: a restart on the same device.
/// </summary>
sealed class GameRun : IDisposable {

	public readonly GameServer.Server Server;
	readonly string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());

	/// <summary>
	/// accountsJson: the server's accounts file, to start a player at a later step.
	/// </summary>
	public GameRun(string accountsJson = null) {
		Directory.CreateDirectory(dir);
		string accounts = Path.Combine(dir, "accounts.json");
		if (accountsJson != null) File.WriteAllText(accounts, accountsJson);
		Server = new GameServer.Server(0, accounts, Path.Combine(AppContext.BaseDirectory, "Resources", "JSON"));
		Server.Start();
	}

	public GameServer.Account Account(string nick) {
		return Server.GetAccount(nick);
	}

	/// <summary>
	/// Runs the game on these commands, then quits; returns what it printed.
	/// </summary>
	public string Play(params string[] commands) {
		using (Process game = Start()) {
			return Finish(game, commands);
		}
	}

	/// <summary>
	/// Starts the game; feed it with Send, read with ReadUntil, end with Finish.
	/// </summary>
	public Process Start() {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll")) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = dir,
		};
		start.Environment["GAME_SERVER"] = "127.0.0.1:" + Server.Port;
		start.Environment["GAME_PREFS"] = Path.Combine(dir, "prefs.json");
		start.Environment["LC_ALL"] = "C";	// the device language: English texts
		return Process.Start(start);
	}

	public static void Send(Process game, params string[] commands) {
		game.StandardInput.WriteLine(string.Join("\n", commands));
		game.StandardInput.Flush();
	}

	/// <summary>
	/// What the game printed up to and with the first line that contains text.
	/// </summary>
	public static string ReadUntil(Process game, string text) {
		StringBuilder read = new StringBuilder();
		string line;
		while ((line = game.StandardOutput.ReadLine()) != null) {
			read.AppendLine(line);
			if (line.Contains(text)) break;
		}
		return read.ToString();
	}

	public static string Finish(Process game, params string[] commands) {
		Send(game, commands.Concat(new[] { "quit" }).ToArray());
		game.StandardInput.Close();
		string output = game.StandardOutput.ReadToEnd();
		game.WaitForExit();
		return output;
	}

	/// <summary>
	/// A new player from the first start through the terms and the login.
	/// </summary>
	public string NewPlayer(string nick, params string[] then) {
		return Play(new[] { "wait 0.5", "click Button_Text1", "click Button_Text2", "click Button_Text3",
			"type Input_nick " + nick, "type Input_pass pw", "click Button_OK", "wait 1" }.Concat(then).ToArray());
	}

	/// <summary>
	/// Plays in the test process instead, as nick (password pw) saved on this device, so the test
	/// can read the game's objects or report what a stand-in never does; returns what it printed.
	/// </summary>
	public string InProcess(string nick, Action<Host> play) {
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + Server.Port);
		UnityEngine.PlayerPrefs.SetString("nick", nick);
		UnityEngine.PlayerPrefs.SetString("passwd", "pw");
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			Host host = new Host();
			host.Start();
			play(host);
		}
		finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public void Dispose() {
		Server.Stop();
		Directory.Delete(dir, true);
	}
}
