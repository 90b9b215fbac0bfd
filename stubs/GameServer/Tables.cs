// Stand-in for the game server's copy of the data tables: reads the game's own JSON tables
// (src/Resources/JSON) with the keys the client loaders (src/*DB.cs) read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer {

public class Tables {
	public readonly Dictionary<int, JsonObject> tanks, stages, needFuel, needExp, items, skills, rollBook;
	public readonly Dictionary<int, JsonObject> rewardGold, rewardMedal, rewardCore, rewardFuel, rewardItem;
	public readonly Dictionary<string, JsonObject> lotterys, buildUp, limitBreak;
	public readonly Dictionary<int, JsonObject> goods, cargoExtend;

	public Tables(string dir) {
		tanks = ById(Read(dir, "TankDB"));
		stages = new Dictionary<int, JsonObject>();
		foreach (string f in Directory.GetFiles(dir, "StageDB_*.json")) {
			foreach (var kv in ById(Read(dir, Path.GetFileNameWithoutExtension(f)))) stages[kv.Key] = kv.Value;
		}
		needFuel = ById(Read(dir, "NeedFuelDB"));
		needExp = ById(Read(dir, "NeedExpDB"));
		rewardGold = ById(Read(dir, "reward_gold"));
		rewardMedal = ById(Read(dir, "reward_medal"));
		rewardCore = ById(Read(dir, "reward_core"));
		rewardFuel = ById(Read(dir, "reward_fuel"));
		rewardItem = ById(Read(dir, "reward_item"));
		items = ById(Read(dir, "ItemDB"));
		skills = ById(Read(dir, "skillDB"));
		rollBook = ById(Read(dir, "RollBookDB"));
		var shop = Read(dir, "shopinfo") as JsonObject ?? new JsonObject();
		lotterys = ByName(shop["Lotterys"]);
		buildUp = ByName(shop["BuildUp"]);
		limitBreak = ByName(shop["LimitBreak"]);
		goods = ById(shop["Goods"]);
		cargoExtend = ById(shop["CargoExtend"]);
	}

	/// <summary>GAME_TABLES, else the first src/Resources/JSON found walking up from the current
	/// directory or from the program's own folder.</summary>
	public static string FindDir() {
		string env = Environment.GetEnvironmentVariable("GAME_TABLES");
		if (!string.IsNullOrEmpty(env)) return env;
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent) {
				string p = Path.Combine(d.FullName, "src", "Resources", "JSON");
				if (Directory.Exists(p)) return p;
			}
		}
		throw new DirectoryNotFoundException("src/Resources/JSON not found above " + Directory.GetCurrentDirectory() + "; set GAME_TABLES");
	}

	/// <summary>A missing table reads as empty, with a warning.</summary>
	static JsonNode Read(string dir, string name) {
		string path = Path.Combine(dir, name + ".json");
		if (!File.Exists(path)) {
			Console.Error.WriteLine("GameServer: no table " + path);
			return new JsonArray();
		}
		return JsonNode.Parse(File.ReadAllText(path));
	}

	static Dictionary<int, JsonObject> ById(JsonNode rows) {
		var d = new Dictionary<int, JsonObject>();
		if (rows is JsonArray a) foreach (var r in a) if (r is JsonObject o) d[Int(o["id"])] = o;
		return d;
	}

	static Dictionary<string, JsonObject> ByName(JsonNode rows) {
		var d = new Dictionary<string, JsonObject>();
		if (rows is JsonArray a) foreach (var r in a) if (r is JsonObject o) d[Str(o["id"])] = o;
		return d;
	}

	/// <summary>The row's int field, 0 when the row or field is missing.</summary>
	public static int Get<K>(Dictionary<K, JsonObject> table, K id, string key) {
		return table.TryGetValue(id, out var row) ? Int(row[key]) : 0;
	}

	/// <summary>Reads a number or a numeric string, as SimpleJSON's AsInt does; anything else is 0.</summary>
	public static int Int(JsonNode n) {
		if (n is not JsonValue v) return 0;
		if (v.TryGetValue(out int i)) return i;
		if (v.TryGetValue(out double d)) return (int)d;
		if (v.TryGetValue(out string s)) {
			if (int.TryParse(s.Trim(), out i)) return i;
			if (double.TryParse(s.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return (int)d;
		}
		return 0;
	}

	public static string Str(JsonNode n) {
		if (n is not JsonValue v) return "";
		return v.TryGetValue(out string s) ? s : v.ToJsonString();
	}
}

}
