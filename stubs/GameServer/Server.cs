// Stand-in for the game server: listens on loopback, one JSON object per line each way (UTF-8,
// '\n'), keeps accounts by nick (in memory, and in the accounts file when given; see Account.cs)
// and answers every request the client sends
// from the account's state and the game's tables (Tables.cs).
//
// Rules of its own, where the client only shows the outcome:
// - Fuel: one point per FuelChargeSec up to fuelMax. A level-up fills fuel to fuelMax.
// - Lottery: vouchers (items 1/2/3) first, as UI_GetTank.LotteryCheck counts them; tanks come from
//   TankDB rows with startGrade >= 1 (GOLD), >= 2 (MEDAL), >= 3 (CORE) (all rows if none), each
//   weighted 2^(6 - startGrade), so low grades come most often. A drawn tank has star = startGrade,
//   lv 1 and the TankDB stats.
// - Stats: a tank of level lv has base + base * (lv - 1) / 50 of atk, def and hp (TankDB base).
// - Build-up: costs shopinfo.BuildUp["buildUp"+star] gold; gains ceil(gap*4 + material lv/2) levels
//   (gap = material star - tank star, at least 0; the count the booster panel shows), capped at
//   star*100 and 999; stats grow by what those levels add. A chosen chip takes that many chips:
//   spear/shield/life double the atk/def/hp growth, perfect adds half to each growth and answers
//   bonus 2 (else 1). The material is removed.
// - Limit break (lv == star*100, same model as material, step >= 11, star < maxGrade): costs
//   shopinfo.LimitBreak["limitBreak"+star] gold and medal; star + 1, each stat + max(1, base/10),
//   bonus 0.
// - Stage win: the stage's reward rows (x1.2 hard, x1.5 hell, truncated as UI_Battle shows them);
//   the reward item goes to the mail; exp += the stage's exp.
// - Secret boxes 10..14 give one of BoxItems, its quantity times (box grade + 1).
// - Scenario steps listed in StepRewards give their reward the first time they are reached.
// - Cargo extension: +CargoPerLevel slots. Ads: AdsCore core, AdsPerDay a day.
//   Fuel capacity: rank r -> r+1 costs (r+1)*10 core and adds FuelPerRank to fuelMax and fuel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {

public class Server {
	public const int FuelChargeSec = 300;
	public const int CargoPerLevel = 5;
	public const int MaxCargoLv = 10;
	public const int AdsCore = 3, AdsPerDay = 5;
	public const int FuelPerRank = 5, MaxFuelPlusRank = 10;
	static readonly int[] BoxItems = { 15, 16, 17, 18, 1, 2, 3, 19, 20, 21, 22 };
	static readonly int[] BoxQuantity = { 1000, 10, 3, 5, 1, 1, 1, 2, 2, 2, 1 };
	// step -> (gold, core, item to the mail): 13, 18, 23, 28, 35 follow the campaign 1..5 endings.
	static readonly Dictionary<int, (int gold, int core, int item)> StepRewards = new Dictionary<int, (int, int, int)> {
		{ 4, (1000, 0, 0) }, { 7, (0, 0, 1) }, { 13, (0, 10, 0) }, { 15, (0, 0, 11) }, { 18, (0, 10, 0) },
		{ 23, (0, 10, 0) }, { 25, (0, 0, 12) }, { 28, (0, 10, 0) }, { 29, (2000, 0, 12) }, { 35, (0, 20, 13) },
	};

	static readonly JsonSerializerOptions FileJson = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly JsonSerializerOptions WireJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	class Session {
		public string nick;
		public Account acc;
		public List<JsonObject> lines = new List<JsonObject>();
	}

	readonly int port;
	readonly string accountsFile;
	public readonly Tables tables;
	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	readonly Dictionary<string, Action<Session, JsonObject, JsonObject>> handlers;
	readonly object gate = new object();
	readonly List<TcpClient> clients = new List<TcpClient>();
	readonly Random rng = new Random();
	TcpListener listener;

	/// <summary>The port listened on (the one chosen when 0 was asked for).</summary>
	public int Port { get; private set; }

	/// <summary>accountsFile and tablesDir may be null: no file; Tables.FindDir().</summary>
	public Server(int port, string accountsFile, string tablesDir = null) {
		this.port = port;
		this.accountsFile = accountsFile;
		tables = new Tables(tablesDir ?? Tables.FindDir());
		if (accountsFile != null && File.Exists(accountsFile) && new FileInfo(accountsFile).Length > 0)
			accounts = JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(accountsFile), FileJson);
		handlers = new Dictionary<string, Action<Session, JsonObject, JsonObject>> {
			{ "LOAD_HAS_POST_REQ", (s, q, r) => r["postList"] = PostList(s.acc) },
			{ "BUILD_UP_REWARD_REQ", BuildUpReward },
			{ "LIMIT_BREAK_REWARD_REQ", LimitBreakReward },
			{ "RANK_LIST_REQ", RankList },
			{ "POST_ITEM_GET_REQ", PostItemGet },
			{ "PUSH_MSG_ON_REQ", (s, q, r) => { s.acc.pushMsgOn = Tables.Int(q["code"]) != 0 ? 1 : 0; r["code"] = s.acc.pushMsgOn.ToString(); } },
			{ "BUILD_UP_REQ", BuildUp },
			{ "CARGO_EXTEND_REQ", CargoExtend },
			{ "TANK_LOTTERY_REQ", Lottery },
			{ "STAGE_CLEAR_LIST_REQ", StageClearList },
			{ "BATTLE_START_REQ", BattleStart },
			{ "STAGE_REWARD_REQ", StageReward },
			{ "SCENARIO_STEP_SAVE_REQ", ScenarioStepSave },
			{ "IAP_REQ", Iap },
			{ "SHOP_ITEM_BUY_REQ", ShopItemBuy },
			{ "ADS_REQ", Ads },
			{ "FUEL_PLUS_RANK_UP_CHECK_REQ", FuelPlusCheck },
			{ "FUEL_PLUS_RANK_UP_OK_REQ", FuelPlusOk },
			{ "DELETE_ACCOUNT_REQ", DeleteAccount },
			{ "TANK_RES_LOCK_REQ", TankResLock },
		};
	}

	public void Start() {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Console.WriteLine("listening on 127.0.0.1:" + Port);
		new Thread(AcceptLoop) { IsBackground = true }.Start();
	}

	public void Stop() {
		listener?.Stop();
		lock (clients) {
			foreach (var c in clients) c.Close();
			clients.Clear();
		}
	}

	/// <summary>The live account (null when there is none); read it, don't change it while clients talk.</summary>
	public Account GetAccount(string nick) {
		lock (gate) return accounts.TryGetValue(nick, out var a) ? a : null;
	}

	void AcceptLoop() {
		try {
			while (true) {
				var c = listener.AcceptTcpClient();
				lock (clients) clients.Add(c);
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		} catch (SocketException) {
		} catch (ObjectDisposedException) {
		}
	}

	void Serve(TcpClient c) {
		var utf8 = new UTF8Encoding(false);
		try {
			var stream = c.GetStream();
			var reader = new StreamReader(stream, utf8);
			var s = new Session();
			string line;
			while ((line = reader.ReadLine()) != null) {
				if (line.Trim() == "") continue;
				lock (gate) {
					Handle(s, line);
					Save();
				}
				// All the lines of a reply in one write, so they arrive together.
				byte[] reply = utf8.GetBytes(string.Concat(s.lines.Select(o => o.ToJsonString(WireJson) + "\n")));
				stream.Write(reply, 0, reply.Length);
				s.lines.Clear();
			}
		} catch (IOException) {
		} catch (ObjectDisposedException) {
		} finally {
			lock (clients) clients.Remove(c);
			c.Close();
		}
	}

	void Save() {
		if (accountsFile == null) return;
		string tmp = accountsFile + ".tmp";
		File.WriteAllText(tmp, JsonSerializer.Serialize(accounts, FileJson));
		File.Move(tmp, accountsFile, true);
	}

	/// <summary>Adds the replies to one request line to s.lines; the last is X_RPL for X_REQ.</summary>
	void Handle(Session s, string line) {
		JsonObject q = null;
		try {
			q = JsonNode.Parse(line) as JsonObject;
		} catch (JsonException) {
		}
		string cmd = q == null ? "" : Tables.Str(q["cmd"]);
		var r = new JsonObject { ["cmd"] = (cmd == "" ? "ERROR" : cmd.EndsWith("_REQ") ? cmd.Substring(0, cmd.Length - 4) : cmd) + "_RPL" };
		s.acc = s.nick != null && accounts.TryGetValue(s.nick, out var a) ? a : null;
		if (s.acc != null) Regen(s.acc);
		if (cmd == "NOTICE_REQ") {
			r["notice"] = "Welcome, commander. Server time " + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + ".";
		} else if (cmd == "LOGIN_REQ") {
			Login(s, q, r);
		} else if (!handlers.TryGetValue(cmd, out var h)) {
			r["code"] = "NO";
			r["msg"] = q == null ? "bad json" : "unknown";
		} else if (s.acc == null) {
			r["code"] = "NO";
			r["msg"] = "not logged in";
		} else {
			h(s, q, r);
		}
		s.lines.Add(r);
	}

	// ---- account, fuel, tanks, items, mail

	static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	static string Today() => DateTime.Now.ToString("yyyy-MM-dd");

	/// <summary>Adds the fuel points charged since fuelTime; a full tank keeps fuelTime at now.</summary>
	static void Regen(Account a) {
		long now = Now();
		if (a.fuel >= a.fuelMax || a.fuelTime <= 0 || a.fuelTime > now) {
			if (a.fuel >= a.fuelMax || a.fuelTime <= 0) a.fuelTime = now;
			return;
		}
		long n = (now - a.fuelTime) / FuelChargeSec;
		a.fuel = (int)Math.Min(a.fuelMax, a.fuel + n);
		a.fuelTime = a.fuel >= a.fuelMax ? now : a.fuelTime + n * FuelChargeSec;
	}

	void Login(Session s, JsonObject q, JsonObject r) {
		string nick = Tables.Str(q["nick"]), pw = Tables.Str(q["passwd"]);
		if (nick == "") {
			r["code"] = "NO";
			r["msg"] = "no nick";
			return;
		}
		if (!accounts.TryGetValue(nick, out var a)) {
			a = new Account { passwd = pw, fuelTime = Now() };
			accounts[nick] = a;
		} else if (a.passwd != pw) {
			r["code"] = "MISMATCH";
			return;
		}
		s.nick = nick;
		Regen(a);
		foreach (var p in a.posts) p.isNew = 0;
		int newDay = 0;
		if (a.lastLoginDay != Today()) {
			newDay = 1;
			a.lastLoginDay = Today();
			a.rollBook = a.rollBook % 28 + 1;
			int item = Tables.Get(tables.rollBook, a.rollBook, "itemId");
			if (item > 0) AddPost(a, "1", item, Tables.Get(tables.rollBook, a.rollBook, "quantity"));
		}
		long left = a.fuel >= a.fuelMax ? FuelChargeSec : FuelChargeSec - (Now() - a.fuelTime);
		var stars = new int[3];
		foreach (var l in a.clear.Values) for (int i = 0; i < 3 && i < l.Length; i++) stars[i] += ParseList(l[i]).Sum();
		r["code"] = "OK";
		r["account"] = new JsonObject {
			["level"] = a.level, ["exp"] = a.exp, ["fuel"] = a.fuel, ["fuelMax"] = a.fuelMax,
			["gold"] = a.gold, ["medal"] = a.medal, ["core"] = a.core, ["lastOpenCampaignID"] = a.lastOpenCampaignID,
			["leftChargeTime"] = (int)left, ["fuelChargeTimeMax"] = FuelChargeSec, ["scenarioStep"] = a.scenarioStep,
			["pushMsgOn"] = a.pushMsgOn, ["rollBook"] = a.rollBook, ["cargoCount"] = a.cargoCount, ["cargoLv"] = a.cargoLv,
			["newDay"] = newDay, ["totalClearStar"] = stars[0], ["totalClearStarHard"] = stars[1], ["totalClearStarHell"] = stars[2],
			["fuelPlusRank"] = a.fuelPlusRank,
		};
		var tankList = new JsonArray();
		foreach (var t in a.tanks) tankList.Add(TankJson(t));
		r["tankList"] = tankList;
		var itemList = new JsonArray();
		foreach (var kv in a.items) itemList.Add(new JsonObject { ["id"] = kv.Key, ["quantity"] = kv.Value });
		r["itemList"] = itemList;
		r["postList"] = PostList(a);
	}

	static JsonObject TankJson(Tank t) {
		return new JsonObject {
			["id"] = t.id, ["birthID"] = t.birthID, ["star"] = t.star, ["lv"] = t.lv,
			["atk"] = t.atk, ["def"] = t.def, ["hp"] = t.hp, ["resLock"] = t.resLock, ["lobbyPos"] = -1,
		};
	}

	static JsonArray PostList(Account a) {
		var list = new JsonArray();
		foreach (var p in a.posts) {
			list.Add(new JsonObject {
				["serial"] = p.serial, ["give_uid"] = p.give_uid, ["give_nick"] = p.give_nick,
				["itemID"] = p.itemID, ["quantity"] = p.quantity, ["new"] = p.isNew,
			});
		}
		return list;
	}

	static void AddPost(Account a, string giveUid, int item, int quantity) {
		int serial = Math.Max(a.nextSerial, a.posts.Select(p => int.TryParse(p.serial, out int n) ? n + 1 : 1).DefaultIfEmpty(1).Max());
		a.nextSerial = serial + 1;
		a.posts.Add(new Post { serial = serial.ToString(), give_uid = giveUid, give_nick = "HQ", itemID = item, quantity = quantity });
	}

	/// <summary>What levels lv+1..lv+n add to a stat of TankDB base b.</summary>
	static int Grow(int b, int lv, int n) => b * (lv + n - 1) / 50 - b * (lv - 1) / 50;

	/// <summary>A new tank of the model at that star and level, with a new birthID.</summary>
	Tank NewTank(Account a, int model, int star, int lv) {
		int id = Math.Max(a.nextBirthID, a.tanks.Select(x => x.birthID + 1).DefaultIfEmpty(1).Max());
		a.nextBirthID = id + 1;
		int atk = Tables.Get(tables.tanks, model, "atk"), def = Tables.Get(tables.tanks, model, "def"), hp = Tables.Get(tables.tanks, model, "hp");
		var t = new Tank { id = model, birthID = id, star = star, lv = lv,
			atk = atk + Grow(atk, 1, lv - 1), def = def + Grow(def, 1, lv - 1), hp = hp + Grow(hp, 1, lv - 1) };
		a.tanks.Add(t);
		return t;
	}

	static int ItemCount(Account a, int id) => a.items.TryGetValue(id, out int n) ? n : 0;

	static void TakeItem(Account a, int id, int n) {
		a.items[id] = ItemCount(a, id) - n;
		if (a.items[id] <= 0) a.items.Remove(id);
	}

	/// <summary>Currency items raise their currency; ItemDB keepingType 1 items go to the bag.</summary>
	void Grant(Account a, int item, int n) {
		switch (item) {
		case 15: a.gold += n; break;
		case 16: a.medal += n; break;
		case 17: a.core += n; break;
		case 18: a.fuel += n; break;
		default:
			if (Tables.Get(tables.items, item, "keepingType") == 1) a.items[item] = ItemCount(a, item) + n;
			break;
		}
	}

	static ref int Money(Account a, string kind) {
		if (kind == "medal") return ref a.medal;
		if (kind == "core") return ref a.core;
		return ref a.gold;
	}

	static readonly string[] PriceKinds = { "gold", "medal", "core" };	// SHOP_PRICE_TYPE order

	static void Currencies(Account a, JsonObject r) {
		r["gold"] = a.gold;
		r["medal"] = a.medal;
		r["core"] = a.core;
		r["fuel"] = a.fuel;
	}

	static int[] ParseList(string s) {
		var l = new List<int>();
		foreach (string p in (s ?? "").Split('/')) if (int.TryParse(p, out int n)) l.Add(n);
		return l.ToArray();
	}

	/// <summary>The campaign's [normal, hard, hell] clear lists; a new campaign has stage 1 open.</summary>
	static string[] ClearLists(Account a, int campaign) {
		if (!a.clear.TryGetValue(campaign, out var l) || l == null || l.Length != 3) {
			var old = l ?? new string[0];
			l = new[] { old.Length > 0 ? old[0] : "0", old.Length > 1 ? old[1] : "", old.Length > 2 ? old[2] : "" };
			a.clear[campaign] = l;
		}
		return l;
	}

	// ---- requests

	void BuildUpReward(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		if (a.scenarioStep != 4) {
			r["code"] = "NO";
			r["gold"] = a.gold;
			return;
		}
		a.gold += Tables.Get(tables.buildUp, "buildUp1", "price");
		r["code"] = "YES";
		r["gold"] = a.gold;
		r["tankInfo1"] = TankJson(NewTank(a, 13, 1, 1));
		r["tankInfo2"] = TankJson(NewTank(a, 13, 1, 1));
		a.scenarioStep = 5;
	}

	void LimitBreakReward(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		if (a.scenarioStep != 10) {
			r["code"] = "NO";
		} else {
			a.gold += Tables.Get(tables.limitBreak, "limitBreak1", "gold");
			a.medal += Tables.Get(tables.limitBreak, "limitBreak1", "medal");
			r["code"] = "YES";
			r["tankInfo1"] = TankJson(NewTank(a, 3, 1, 100));
			r["tankInfo2"] = TankJson(NewTank(a, 3, 1, 1));
			a.scenarioStep = 11;
		}
		r["gold"] = a.gold;
		r["medal"] = a.medal;
	}

	void RankList(Session s, JsonObject q, JsonObject r) {
		var order = accounts.OrderByDescending(kv => kv.Value.exp).ThenBy(kv => kv.Key, StringComparer.Ordinal).ToList();
		var list = new JsonArray();
		foreach (var kv in order.Take(100)) {
			list.Add(kv.Key);
			list.Add(kv.Value.exp);
		}
		r["myRank"] = order.FindIndex(kv => kv.Key == s.nick).ToString();
		r["rankList"] = list.ToJsonString(WireJson);
	}

	void PostItemGet(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		var p = a.posts.Find(x => x.serial == Tables.Str(q["serial"]));
		if (p == null) {
			r["code"] = "NO";
			r["msg"] = "no such post";
			Currencies(a, r);
			return;
		}
		a.posts.Remove(p);
		int item = p.itemID, n = p.quantity;
		if (item >= 10 && item <= 14) {
			int k = rng.Next(BoxItems.Length);
			item = BoxItems[k];
			n = BoxQuantity[k] * (p.itemID - 9);
		}
		Grant(a, item, n);
		r["code"] = "OK";
		Currencies(a, r);
		r["itemId_origin"] = p.itemID;
		r["itemID"] = item;
		r["quantity"] = n;
	}

	void BuildUp(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		var up = a.tanks.Find(t => t.birthID == Tables.Int(q["buildUpTank"]));
		var res = a.tanks.Find(t => t.birthID == Tables.Int(q["resourceTank"]));
		string fail = null;
		int gold = 0, medal = 0, bonus = 1, gain = 0;
		var chips = new[] { 19, 20, 21, 22 }.Where(c => Tables.Str(q[new[] { "useSpearChip", "useSheildChip", "useLifeChip", "usePerfectChip" }[c - 19]]) == "1").ToList();
		bool limitBreak = up != null && up.lv == up.star * 100;
		if (up == null || res == null || up == res) {
			fail = "no such tank";
		} else if (res.resLock == 1) {
			fail = "material is locked";
		} else if (limitBreak) {
			gold = Tables.Get(tables.limitBreak, "limitBreak" + up.star, "gold");
			medal = Tables.Get(tables.limitBreak, "limitBreak" + up.star, "medal");
			if (res.id != up.id) fail = "limit break needs the same model";
			else if (a.scenarioStep < 11) fail = "limit break not open yet";
			else if (up.star >= Tables.Get(tables.tanks, up.id, "maxGrade")) fail = "top grade";
		} else {
			gold = Tables.Get(tables.buildUp, "buildUp" + up.star, "price");
			gain = Math.Min(Math.Max(0, res.star - up.star) * 4 + (res.lv + 1) / 2, Math.Min(up.star * 100, 999) - up.lv);
			if (gain <= 0) fail = "top level";
			else if (chips.Any(c => ItemCount(a, c) < gain)) fail = "not enough chips";
		}
		if (fail == null && (a.gold < gold || a.medal < medal)) fail = "not enough money";
		if (fail != null) {
			r["msg"] = fail;
			return;
		}
		a.gold -= gold;
		a.medal -= medal;
		int ba = Tables.Get(tables.tanks, up.id, "atk"), bd = Tables.Get(tables.tanks, up.id, "def"), bh = Tables.Get(tables.tanks, up.id, "hp");
		if (limitBreak) {
			up.star++;
			up.atk += Math.Max(1, ba / 10);
			up.def += Math.Max(1, bd / 10);
			up.hp += Math.Max(1, bh / 10);
			bonus = 0;
		} else {
			int ga = Grow(ba, up.lv, gain) * (chips.Contains(19) ? 2 : 1);
			int gd = Grow(bd, up.lv, gain) * (chips.Contains(20) ? 2 : 1);
			int gh = Grow(bh, up.lv, gain) * (chips.Contains(21) ? 2 : 1);
			if (chips.Contains(22)) {
				ga += ga / 2;
				gd += gd / 2;
				gh += gh / 2;
				bonus = 2;
			}
			foreach (int c in chips) TakeItem(a, c, gain);
			up.lv += gain;
			up.atk += ga;
			up.def += gd;
			up.hp += gh;
		}
		a.tanks.Remove(res);
		r["msg"] = "complete";
		r["gold"] = a.gold;
		r["medal"] = a.medal;
		r["core"] = a.core;
		r["useSpearChip"] = ItemCount(a, 19);
		r["useSheildChip"] = ItemCount(a, 20);
		r["useLifeChip"] = ItemCount(a, 21);
		r["usePerfectChip"] = ItemCount(a, 22);
		r["bonus"] = bonus;
		r["tankID"] = up.birthID;
		r["atk"] = up.atk;
		r["def"] = up.def;
		r["hp"] = up.hp;
		r["lv"] = up.lv;
		r["star"] = up.star;
		r["delID"] = res.birthID;
	}

	void CargoExtend(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		string kind = PriceKinds[Math.Clamp(Tables.Get(tables.cargoExtend, a.cargoLv, "price_type"), 0, 2)];
		int price = Tables.Get(tables.cargoExtend, a.cargoLv, "price");
		if (a.cargoLv >= MaxCargoLv || !tables.cargoExtend.ContainsKey(a.cargoLv)) {
			r["code"] = "NO";
			r["msg"] = "The garage is at its largest.";
		} else if (Money(a, kind) < price) {
			r["code"] = "NO";
			r["msg"] = "Not enough " + kind + ".";
		} else {
			Money(a, kind) -= price;
			a.cargoLv++;
			a.cargoCount += CargoPerLevel;
			r["code"] = "OK";
		}
		r["gold"] = a.gold;
		r["medal"] = a.medal;
		r["core"] = a.core;
		r["cargoCount"] = a.cargoCount;
		r["cargoLv"] = a.cargoLv;
	}

	void Lottery(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		int cnt = Tables.Int(q["cnt"]);
		string kind = Tables.Str(q["type"]).ToLowerInvariant();
		int kindIndex = Array.IndexOf(PriceKinds, kind);
		var pool = tables.tanks.Values.Where(t => Tables.Int(t["startGrade"]) >= kindIndex + 1).ToList();
		if (pool.Count == 0) pool = tables.tanks.Values.Where(t => Tables.Int(t["startGrade"]) >= 1).ToList();
		if ((cnt != 1 && cnt != 10) || kindIndex < 0 || !tables.lotterys.ContainsKey(kind + "_" + cnt)) {
			r["msg"] = "No such draw.";
			return;
		}
		if (pool.Count == 0) {
			r["msg"] = "No tanks to draw.";
			return;
		}
		if (a.cargoCount - a.tanks.Count < cnt) {
			r["msg"] = "Not enough room in the garage.";
			return;
		}
		int voucher = kindIndex + 1, have = ItemCount(a, voucher);
		int price = have >= cnt ? 0 : Tables.Get(tables.lotterys, kind + "_" + cnt, "price") / cnt * (cnt - have);
		if (Money(a, kind) < price) {
			r["msg"] = "Not enough " + kind + ".";
			return;
		}
		TakeItem(a, voucher, Math.Min(have, cnt));
		Money(a, kind) -= price;
		var weights = pool.Select(t => 1 << Math.Clamp(6 - Tables.Int(t["startGrade"]), 0, 20)).ToList();
		for (int i = 0; i < cnt; i++) {
			int roll = rng.Next(weights.Sum()), k = 0;
			while (roll >= weights[k]) roll -= weights[k++];
			var t = NewTank(a, Tables.Int(pool[k]["id"]), Tables.Int(pool[k]["startGrade"]), 1);
			s.lines.Add(new JsonObject { ["cmd"] = "TANK_LOTTERY_RPL", ["msg"] = "OK", ["tankInfo"] = TankJson(t) });
		}
		r["msg"] = "COMPLETE";
		r["gold"] = a.gold;
		r["medal"] = a.medal;
		r["core"] = a.core;
	}

	void StageClearList(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		int c = Tables.Int(q["campaignID"]);
		if (c < 1 || c > a.lastOpenCampaignID) {
			r["info"] = "N";
			return;
		}
		var l = ClearLists(a, c);
		r["info"] = string.Join("/", ParseList(l[0]));
		r["info_hard"] = string.Join("/", ParseList(l[1]));
		r["info_hell"] = string.Join("/", ParseList(l[2]));
	}

	void BattleStart(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		var members = ParseList(Tables.Str(q["members"])).Distinct().Select(b => a.tanks.Find(t => t.birthID == b)).Where(t => t != null).ToList();
		int fuel = 0;
		foreach (var t in members) {
			int type = Tables.Get(tables.tanks, t.id, "type");
			if (type <= 2) fuel += Tables.Get(tables.needFuel, t.star, new[] { "attacker", "hunter", "destroyer" }[type]);
		}
		int gold = ParseList(Tables.Str(q["skills"])).Sum(id => Tables.Get(tables.skills, id, "price"));
		string info = null;
		if (members.Count == 0) info = "not has tank";
		else if (members.Sum(t => t.lv) > a.level * 9) info = "level notenough";
		else if (a.fuel < fuel) info = "fuel notenough";
		else if (a.gold < gold) info = "skill gold notenough";
		if (info == null) {
			a.fuel -= fuel;
			a.gold -= gold;
			a.battleStage = Tables.Int(q["stageID"]);
			a.battleLv = Math.Clamp(Tables.Int(q["stageLv"]), 0, 2);
		}
		r["msg"] = info == null ? "OK" : "NO";
		r["code"] = "Y";
		r["fuel"] = a.fuel;
		r["gold"] = a.gold;
		r["info"] = info ?? "";
	}

	void StageReward(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		int stage = a.battleStage, lvl = a.battleLv;
		a.battleStage = 0;
		if (Tables.Str(q["msg"]) == "WIN" && stage > 0) {
			int c = stage / 1000;
			if (Tables.Str(q["newRecord"]) == "Y") {
				ClearLists(a, c)[lvl] = string.Join("/", ParseList(Tables.Str(q["record"])));
				if (lvl == 0 && stage % 1000 == 50 && a.lastOpenCampaignID == c) a.lastOpenCampaignID = c + 1;
			}
			var st = tables.stages.TryGetValue(stage, out var row) ? row : new JsonObject();
			float rate = lvl == 1 ? 1.2f : lvl == 2 ? 1.5f : 1f;
			a.gold += (int)(Tables.Get(tables.rewardGold, Tables.Int(st["reward_gold"]), "reward") * rate);
			a.medal += (int)(Tables.Get(tables.rewardMedal, Tables.Int(st["reward_medal"]), "reward") * rate);
			a.core += (int)(Tables.Get(tables.rewardCore, Tables.Int(st["reward_core"]), "reward") * rate);
			a.fuel += (int)(Tables.Get(tables.rewardFuel, Tables.Int(st["reward_fuel"]), "reward") * rate);
			int itemRow = Tables.Int(st["reward_item"]), item = Tables.Get(tables.rewardItem, itemRow, "itemID");
			int n = (int)(Tables.Get(tables.rewardItem, itemRow, "quantity") * rate);
			if (item > 0 && n > 0) AddPost(a, "2", item, n);
			a.exp += Tables.Int(st["exp"]);
			int lv = tables.needExp.Values.Where(e => Tables.Int(e["baseExp"]) <= a.exp).Select(e => Tables.Int(e["id"])).DefaultIfEmpty(1).Max();
			if (lv > a.level) a.fuel = Math.Max(a.fuel, a.fuelMax);
			a.level = Math.Max(a.level, lv);
		}
		Currencies(a, r);
		r["fuelMax"] = a.fuelMax;
		r["userLv"] = a.level;
		r["userExp"] = a.exp;
	}

	void ScenarioStepSave(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		int step = Tables.Int(q["step"]);
		var w = (gold: 0, core: 0, item: 0);
		if (step > a.scenarioStep && StepRewards.TryGetValue(step, out w)) {
			a.gold += w.gold;
			a.core += w.core;
			if (w.item > 0) AddPost(a, "2", w.item, 1);
		}
		a.scenarioStep = Math.Max(a.scenarioStep, step);
		r["reward"] = w.gold + w.core + w.item > 0 ? 1 : 0;
		r["coin"] = w.gold;
		r["core"] = w.core;
		r["itemID"] = w.item;
	}

	void Iap(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		string id = Tables.Str(q["id"]);
		int goods = id.StartsWith("core_") && int.TryParse(id.Substring(5), out int g) ? g : -1;
		bool ok = Tables.Get(tables.goods, goods, "shopTab") == 2;
		if (ok) a.core += Tables.Get(tables.goods, goods, "quantity");
		r["code"] = ok ? "Y" : "N";
		r["core"] = a.core;
	}

	void ShopItemBuy(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		int id = Tables.Int(q["id"]);
		int tab = Tables.Get(tables.goods, id, "shopTab"), price = Tables.Get(tables.goods, id, "price");
		int n = Tables.Get(tables.goods, id, "quantity");
		string kind = PriceKinds[Math.Clamp(Tables.Get(tables.goods, id, "price_type"), 0, 2)];
		int item = tab == 0 ? 15 : tab == 1 ? 18 : tab == 3 ? 16 : id;
		bool ok = tables.goods.ContainsKey(id) && tab != 2 && Money(a, kind) >= price;
		if (ok) {
			Money(a, kind) -= price;
			Grant(a, item, n);
		}
		r["code"] = ok ? "OK" : "NO";
		Currencies(a, r);
		r["itemID"] = ok ? item : 0;
		r["quantity"] = ok ? n : 0;
	}

	void Ads(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		if (a.adsDay != Today()) {
			a.adsDay = Today();
			a.adsCount = 0;
		}
		bool ok = a.adsCount < AdsPerDay;
		if (ok) {
			a.adsCount++;
			a.core += AdsCore;
		}
		r["code"] = ok ? "OK" : "NO";
		r["msg"] = (ok ? AdsCore : AdsPerDay).ToString();
		r["core"] = a.core;
	}

	void FuelPlusCheck(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		r["code"] = a.fuelPlusRank < MaxFuelPlusRank ? "OK" : "NO";
		r["price"] = (a.fuelPlusRank + 1) * 10;
		r["fuelMax"] = a.fuelMax + FuelPerRank;
	}

	void FuelPlusOk(Session s, JsonObject q, JsonObject r) {
		var a = s.acc;
		int price = (a.fuelPlusRank + 1) * 10;
		bool ok = a.fuelPlusRank < MaxFuelPlusRank && a.core >= price;
		if (ok) {
			a.core -= price;
			a.fuelPlusRank++;
			a.fuelMax += FuelPerRank;
			a.fuel += FuelPerRank;
		}
		r["code"] = ok ? "OK" : "NO";
		r["fuel"] = a.fuel;
		r["fuelMax"] = a.fuelMax;
		r["fuelPlusRank"] = a.fuelPlusRank;
		r["core"] = a.core;
	}

	void DeleteAccount(Session s, JsonObject q, JsonObject r) {
		string nick = Tables.Str(q["nick"]);
		bool ok = nick == "" || nick == s.nick;
		if (ok) {
			accounts.Remove(s.nick);
			s.nick = null;
		}
		r["code"] = ok ? "OK" : "NO";
	}

	void TankResLock(Session s, JsonObject q, JsonObject r) {
		var t = s.acc.tanks.Find(x => x.birthID == Tables.Int(q["birthID"]));
		if (t != null) t.resLock = Tables.Int(q["resLock"]) != 0 ? 1 : 0;
		r["code"] = t != null ? "Y" : "N";
	}
}

}
