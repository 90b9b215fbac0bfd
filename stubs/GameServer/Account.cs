// Stand-in for the game server's account store: one player's saved state, as kept in memory and
// in the accounts file.
//
// Accounts file (the optional ACCOUNTS_FILE argument): one JSON object keyed by nick, each value an
// Account with the field names below. It is read at start and rewritten after every request. A
// key left out takes the default written here, so a test can start a player at a later step with
// a file as short as
//   {"tester": {"passwd": "pw", "scenarioStep": 11, "lastOpenCampaignID": 2,
//               "tanks": [{"id": 3, "birthID": 1, "star": 1, "lv": 10, "atk": 60, "def": 30, "hp": 200}],
//               "items": {"1": 5, "22": 3},
//               "clear": {"1": ["3/3/2/0", "0", "0"]}}}
// Dates are "yyyy-MM-dd" in local time; times are unix seconds.
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GameServer {

public class Account {
	public string passwd = "";
	public int level = 1;
	public int exp = 0;						// total exp; level follows it through NeedExpDB
	public int fuel = 30;
	public int fuelMax = 30;
	public long fuelTime = 0;				// when the point now charging started (0 = now)
	public int gold = 3000;
	public int medal = 30;
	public int core = 10;
	public int lastOpenCampaignID = 1;
	public int scenarioStep = 0;
	public int pushMsgOn = 1;
	public int rollBook = 0;				// attendance days checked, 1..28
	public string lastLoginDay = "";		// a login on another day is a new day
	public int cargoCount = 20;
	public int cargoLv = 0;
	public int fuelPlusRank = 0;
	public string adsDay = "";
	public int adsCount = 0;				// ads rewarded on adsDay
	public int battleStage = 0;			// stage of the battle started and not yet rewarded (0 = none)
	public int battleLv = 0;				// its STAGE_LEVEL: 0 normal, 1 hard, 2 hell
	public List<Tank> tanks = new List<Tank>();
	public Dictionary<int, int> items = new Dictionary<int, int>();		// item id -> quantity (kept items only)
	public List<Post> posts = new List<Post>();
	public Dictionary<int, string[]> clear = new Dictionary<int, string[]>();	// campaign -> [normal, hard, hell] star lists "3/2/0"
	public int nextBirthID = 1;
	public int nextSerial = 1;
}

public class Tank {
	public int id;			// TankDB model id
	public int birthID;	// unique within the account
	public int star = 1;
	public int lv = 1;
	public int atk;
	public int def;
	public int hp;
	public int resLock;	// 1 = may not be used as build-up material
}

public class Post {
	public string serial = "";
	public string give_uid = "";	// "1" attendance, "2" scenario or battle reward
	public string give_nick = "";
	public int itemID;
	public int quantity;
	[JsonPropertyName("new")] public int isNew = 1;	// arrived since the previous login
}

}
