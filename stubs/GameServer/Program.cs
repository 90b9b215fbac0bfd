// Stand-in for the game server: the command line. dotnet run --project stubs/GameServer -- PORT [ACCOUNTS_FILE]
// Tables come from GAME_TABLES or the src/Resources/JSON found above the current directory.
using System;
using System.Threading;

namespace GameServer {

public static class Program {
	public static int Main(string[] args) {
		if (args.Length < 1 || !int.TryParse(args[0], out int port)) {
			Console.Error.WriteLine("usage: GameServer PORT [ACCOUNTS_FILE]");
			return 2;
		}
		new Server(port, args.Length > 1 ? args[1] : null).Start();
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}

}
