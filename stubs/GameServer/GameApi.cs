// Stand-in for the game's server: the request handlers under api/ and the accounts they keep, in
// a state folder when one is given (read at start, written after each request) or for the run. Accounts begin from data/new_account.json; data/accounts.json holds prepared accounts
// that a device reaches by account transfer; data/settings.json holds the version the server asks;
// data/map.json, quests.json and game.json hold the world every account shares.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Account
	{
		public string uuid;
		public int openId;
		public string transferId;
		public string password;
		public JsonObject player;
		public JsonObject rune = new JsonObject { ["compose"] = new JsonObject() };
		public JsonObject quest = new JsonObject { ["cleared"] = new JsonArray(), ["last_played"] = 0 };
		public JsonObject raid = new JsonObject { ["go_area"] = 0, ["bosses"] = new JsonArray() };
		public JsonArray taken = new JsonArray();	// the treasures and rewards received, as "kind:area:place"
		public long feverEnd;						// the end of the event's fever, 0 for none
		public JsonObject conquest = new JsonObject();	// the conquest event taken part in
		public JsonNode storyClear;						// the story quest just cleared
		public string linkId, linkPassword;				// the link ID, issued once, and its password
		public long linkValid;
		public JsonObject favor = new JsonObject();		// the favour level with each character
	}

	public class GameApi
	{
		// Result codes of the game's protocol.
		public const int OK = 0, InvalidSession = 1, InvalidVersion = 6, InvalidName = 106, NoTransferAccount = 1508,
			FullCourage = 1915, ConquestNotJoined = 1907, NotEnoughStamina = 103, NoTreasure = 502, NotOpenQuest = 508, CardMaxLimit = 108, FullStamina = 109, FullPower = 110,
			KeyMax = 126, InvalidPassword = 112, ItemCannotUse = 702, ItemLack = 703, StoneNotEnough = 1001, NotEnoughGold = 302, MaterialLack = 2204,
			AlchemyEventFinished = 2401, AlchemyEventStarted = 2402, AlchemyEventChanged = 2403;
		public const int MainQuest = 2, SoulFruit = 2, CutStamina = 16, SuperStamina = 4, ExpStatue = 14, BravePipe = 19, BraveSeconds = 3600, FeverSeconds = 1800, Weapon = 2, AlchemyOpenLevel = 50;
		// The tutorial's last step; one past it is finished.
		public const int TutorialEnd = 21;

		private readonly Server _server;
		private readonly string _stateFile;
		private int _nextOpenId;
		public readonly List<Account> Accounts = new List<Account>();
		private readonly Dictionary<string, Account> _sessions = new Dictionary<string, Account>();

		private static readonly JsonSerializerOptions _stateOptions = new JsonSerializerOptions { IncludeFields = true };

		private class State
		{
			public int nextOpenId;
			public List<Account> accounts;
		}

		public GameApi(Server server, string stateFolder = null)
		{
			_server = server;
			_stateFile = stateFolder == null ? null : Path.Combine(stateFolder, "accounts.json");
			if (_stateFile != null && File.Exists(_stateFile))
			{
				State state = JsonSerializer.Deserialize<State>(File.ReadAllText(_stateFile), _stateOptions);
				_nextOpenId = state.nextOpenId;
				Accounts.AddRange(state.accounts);
			}
			else LoadPrepared();
			server.Handle("startLogin", StartLogin);
			server.Handle("updateAllData", f => Reply(f, a => Full(a)));
			server.Handle("updateOptionFlag", f => Reply(f, a => { a.player["option_flag"] = int.Parse(f["option_flag"]); return User(a); }));
			server.Handle("proceedTutorial", f => Reply(f, a => Proceed(a, int.Parse(f["step"]))));
			server.Handle("questEntry", f => Reply(f, a => QuestEntry(a, int.Parse(f["quest_id"]))));
			server.Handle("recoverAP", f => Reply(f, a => Refill(a, f["type"], f["item"], int.Parse(f["num"]), "staminaNow", "staminaMax", FullStamina,
				f["item"] == CutStamina.ToString() ? (int)Read("game.json")["config"]["cut_stamina_recover"] * int.Parse(f["num"]) : (int)a.player["staminaMax"])));
			server.Handle("recoverBP", f => Reply(f, a => Refill(a, f["type"], f["item"], 1, "powerNow", "powerMax", FullPower,
				Math.Min(f["type"] != "0" && f["item"] == SoulFruit.ToString() ? 3 : int.MaxValue, (int)a.player["powerMax"] - (int)a.player["powerNow"]))));
			server.Handle("recoverChallengeKey", f => Reply(f, a => Refill(a, f["type"], f["item"], 1, "challengeKeyNow", "challengeKeyMax", KeyMax,
				(int)a.player["challengeKeyMax"] - (int)a.player["challengeKeyNow"])));
			server.Handle("useItem", f => Reply(f, a => UseItem(a, int.Parse(f["item"]))));
			server.Handle("recoverCP", f => Reply(f, a => RecoverCourage(a, f["item"], int.Parse(f["num"]))));
			server.Handle("entryBraveryTime", f => Reply(f, a => BraveryTime(a)));
			server.Handle("getDmmMobileAccount", f => Reply(f, a => LinkId(a)));
			server.Handle("setDmmMobilePassword", f => Reply(f, a => SetLinkPassword(a, f["password"])));
			server.Handle("extendCardBox", f => Reply(f, a => ExtendCardBox(a)));
			server.Handle("execAlchemy", f => Reply(f, a => ExecAlchemy(a, f)));
			server.Handle("getHelperList", f => Reply(f, a => Result(OK, new JsonObject { ["battle"] = new JsonObject { ["helpers"] = Read("game.json")["helpers"].DeepClone() } })));
			server.Handle("openTreasure", f => Reply(f, a => Receive(a, "treasure", f, p => p["treasure"]["id"], p => p["treasure"]["num"])));
			server.Handle("receivePlaceReward", f => Reply(f, a => Receive(a, "reward", f, p => p["reward"]["item_id"], p => p["reward"]["num"])));
			server.Handle("proceedTutorialWithName", f => Reply(f, a => ProceedWithName(a, int.Parse(f["step"]), f["name"])));
			server.Handle("skipTutorial", f => Reply(f, a => { a.player["tutorial"] = TutorialEnd; return User(a); }));
			server.Handle("getTutorialBundleFiles", f => Reply(f, a => Result(OK, new JsonObject { ["files"] = TutorialFiles() })));
			server.Handle("transferAccount", TransferAccount);
			server.Handle("restoreSetRune", f => Reply(f, a => { a.rune["compose"]["need_rune_set"] = false; return Full(a); }));
		}

		// The accounts as they are now, for the next start.
		public void Save()
		{
			if (_stateFile == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(_stateFile));
			File.WriteAllText(_stateFile, JsonSerializer.Serialize(new State { nextOpenId = _nextOpenId, accounts = Accounts }, _stateOptions));
		}

		// A new server: the first open id, and the prepared accounts a device reaches by transfer.
		private void LoadPrepared()
		{
			_nextOpenId = (int)Read("settings.json")["first_open_id"];
			foreach (JsonNode prepared in Read("accounts.json").AsArray())
			{
				Account a = NewAccount(null, (int)prepared["open_id"]);
				a.transferId = (string)prepared["transfer_id"];
				a.password = (string)prepared["password"];
				foreach (KeyValuePair<string, JsonNode> p in prepared["player"].AsObject()) a.player[p.Key] = p.Value.DeepClone();
				if (prepared["rune"] != null) a.rune = prepared["rune"].DeepClone().AsObject();
				if (prepared["quest"] != null) a.quest = prepared["quest"].DeepClone().AsObject();
				if (prepared["raid"] != null) a.raid = prepared["raid"].DeepClone().AsObject();
				if (prepared["conquest"] != null) a.conquest = FromNow(prepared["conquest"].DeepClone(), DateTimeOffset.UtcNow.ToUnixTimeSeconds()).AsObject();
				a.storyClear = prepared["story_clear"]?.DeepClone();
				if (prepared["favor"] != null) a.favor = prepared["favor"].DeepClone().AsObject();
			}
		}

		private JsonNode Read(string file) { return JsonNode.Parse(File.ReadAllText(Path.Combine(_server.DataPath, file))); }

		private Account NewAccount(string uuid, int openId)
		{
			Account a = new Account { uuid = uuid, openId = openId, player = Read("new_account.json").AsObject() };
			a.transferId = a.openId.ToString();
			a.password = Guid.NewGuid().ToString("N").Substring(0, 8);
			Accounts.Add(a);
			return a;
		}

		// Runs the request for the session's account.
		private JsonObject Reply(Dictionary<string, string> form, Func<Account, JsonObject> handle)
		{
			if (!_sessions.TryGetValue(form.GetValueOrDefault("sid", ""), out Account account)) return Result(InvalidSession);
			return handle(account);
		}

		private static JsonObject Result(int code, JsonObject reply = null)
		{
			reply = reply ?? new JsonObject();
			reply["result"] = code;
			return reply;
		}

		private JsonObject User(Account a)
		{
			JsonObject player = a.player.DeepClone().AsObject();
			player["open_id"] = a.openId.ToString();
			return Result(OK, new JsonObject { ["user"] = new JsonObject { ["player"] = player } });
		}

		private JsonObject Full(Account a)
		{
			JsonObject reply = User(a);
			reply["map"] = Map(a);
			reply["rune"] = a.rune.DeepClone();
			reply["quest"] = Quests(a);
			JsonNode quests = Read("quests.json");
			reply["episode"] = quests["episode"].DeepClone();
			reply["various"] = new JsonObject { ["ap_bonus"] = quests["ap_bonus"].DeepClone() };
			JsonNode game = Read("game.json");
			foreach (string set in new[] { "gameinfo", "item", "config", "Uzu" }) reply[set] = game[set].DeepClone();
			reply["cover"] = Cover(a, false);
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			reply["gameinfo"]["subjugation"] = FromNow(game["subjugation"].DeepClone(), now);
			JsonObject conquest = game["conquest"].DeepClone().AsObject();
			foreach (KeyValuePair<string, JsonNode> part in a.conquest) conquest[part.Key] = part.Value.DeepClone();
			conquest["data"] ??= new JsonObject { ["subjugation_id"] = 0 };
			reply["conquest"] = conquest;
			reply["vignette"] = game["vignette"].DeepClone();
			reply["charaFavorLv"] = new JsonObject { ["favor"] = a.favor.DeepClone() };
			reply["story"] = new JsonObject { ["book"] = game["story_book"].DeepClone(), ["clear"] = a.storyClear };
			a.storyClear = null;	// the clear of the quest just cleared is told once
			reply["alchemy"] = new JsonObject { ["is_open"] = (int)a.player["lv"] >= AlchemyOpenLevel, ["need_money"] = game["alchemy"]["need_money"].DeepClone() };
			reply["alchemyEvent"] = new JsonObject { ["now"] = AlchemyEvent(game)?.DeepClone() };
			reply["raid"] = new JsonObject { ["bosses"] = a.raid["bosses"].DeepClone() };
			reply["clientData"] = new JsonObject { ["goRaidArea"] = (int)a.raid["go_area"] };
			reply["session"] = new JsonObject { ["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
			return reply;
		}

		// The map without the treasures and rewards the account has received.
		private JsonNode Map(Account a)
		{
			JsonNode map = Read("map.json");
			foreach (JsonNode area in map["areas"].AsArray())
				foreach (JsonNode place in area["places"].AsArray())
					foreach (string kind in new[] { "treasure", "reward" })
						if (a.taken.Any(t => (string)t == Taken(kind, area, place))) place.AsObject().Remove(kind);
			return map;
		}

		private static string Taken(string kind, JsonNode area, JsonNode place) { return kind + ":" + area["areaId"] + ":" + place["placeId"]; }

		// Every quest; those not cleared are open; the quest played last and the next main quest.
		private JsonObject Quests(Account a)
		{
			JsonArray all = Read("quests.json")["quests"].AsArray();
			List<int> cleared = a.quest["cleared"].AsArray().Select(n => (int)n).ToList();
			JsonNode[] open = all.Where(q => !cleared.Contains((int)q["quest_id"])).ToArray();
			return new JsonObject {
				["digests"] = all.DeepClone(),
				["current"] = new JsonArray(open.Select(q => (JsonNode)new JsonObject { ["id"] = (int)q["quest_id"] }).ToArray()),
				["lastPlayedQuest"] = all.FirstOrDefault(q => (int)q["quest_id"] == (int)a.quest["last_played"])?.DeepClone(),
				["nextMainQuest"] = open.FirstOrDefault(q => (int)q["type"] == MainQuest)?.DeepClone() };
		}

		private JsonObject StartLogin(Dictionary<string, string> form)
		{
			JsonNode settings = Read("settings.json");
			if (Version.Parse(form["version"]) < Version.Parse((string)settings["required_version"]))
			{
				return Result(InvalidVersion, new JsonObject { ["app"] = new JsonObject {
					["serverErrorTitle"] = (string)settings["error_title"],
					["serverErrorMsg"] = (string)settings["error_message"],
					["serverErrorWeb"] = (string)settings["error_web"],
					["serverErrorWebUrl"] = _server.BaseUrl + "news",
					["StoreURL"] = _server.BaseUrl + "store" } });
			}
			Account account = Accounts.FirstOrDefault(a => a.uuid == form["uuid"]) ?? NewAccount(form["uuid"], _nextOpenId++);
			string sid = Guid.NewGuid().ToString("N");
			_sessions[sid] = account;
			JsonObject reply = User(account);
			reply["session"] = new JsonObject { ["sid"] = sid, ["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
			return reply;
		}

		// The step sent is the one finished; the account moves to the next.
		private JsonObject Proceed(Account a, int step)
		{
			if ((int)a.player["tutorial"] == step) a.player["tutorial"] = step + 1;
			return User(a);
		}

		// A name is 1 to 6 characters, not only spaces.
		private JsonObject ProceedWithName(Account a, int step, string name)
		{
			if (name.Replace(" ", "").Replace("\u3000", "").Length == 0 || name.Length > 6) return Result(InvalidName);
			a.player["heroName"] = name;
			return Proceed(a, step);
		}

		// Every file the server holds under bundle/Tutorial.
		private JsonArray TutorialFiles()
		{
			JsonArray files = new JsonArray();
			foreach (string file in Directory.GetFiles(Path.Combine(_server.DataPath, "bundle", "Tutorial")).OrderBy(f => f))
				files.Add("Tutorial/" + Path.GetFileName(file));
			return files;
		}

		// Spends the quest's AP, the campaign's rate applied, and records it as the one played.
		private JsonObject QuestEntry(Account a, int questId)
		{
			JsonNode quests = Read("quests.json");
			JsonNode quest = quests["quests"].AsArray().FirstOrDefault(q => (int)q["quest_id"] == questId);
			if (quest == null) return Result(NotOpenQuest);
			JsonNode rate = quests["ap_bonus"][questId.ToString()];
			int cost = (int)((int)quest["stamina"] * (rate != null ? (float)rate : 1f));
			if ((int)a.player["staminaNow"] < cost) return Result(NotEnoughStamina);
			a.player["staminaNow"] = (int)a.player["staminaNow"] - cost;
			a.quest["last_played"] = questId;
			JsonObject reply = User(a);
			reply["quest"] = Quests(a);
			reply["battle"] = new JsonObject { ["hasDrama"] = (bool?)quest["drama"] ?? false, ["drama"] = new JsonObject { ["dramaID"] = questId, ["chapter"] = 1 } };
			return reply;
		}

		// A stone (type 0) or num of the item raises value by gain; refused at its maximum or when short.
		private JsonObject Refill(Account a, string type, string item, int num, string value, string max, int full, int gain)
		{
			if ((int)a.player[value] >= (int)a.player[max]) return Result(full);
			if (!Spend(a, type == "0" ? null : item, type == "0" ? 1 : num)) return Result(type == "0" ? StoneNotEnough : ItemLack);
			a.player[value] = (int)a.player[value] + gain;
			return User(a);
		}

		// Spends stones (item null) or items; false when there are too few.
		private static bool Spend(Account a, string item, int num)
		{
			long have = item == null ? Num(a.player["soulStone"]) : Held(a, item);
			if (have < num) return false;
			if (item == null) a.player["soulStone"] = (int)(have - num);
			else Hold(a, item, have - num);
			return true;
		}

		// The account's count of an item, and setting it: the player's "item" list of item_id and cnt.
		private static long Held(Account a, string item)
		{
			return Num(a.player["item"].AsArray().FirstOrDefault(i => i["item_id"].ToString() == item)?["cnt"]);
		}

		private static void Hold(Account a, string item, long cnt)
		{
			JsonNode held = a.player["item"].AsArray().FirstOrDefault(i => i["item_id"].ToString() == item);
			if (held != null) held["cnt"] = cnt;
			else a.player["item"].AsArray().Add(new JsonObject { ["item_id"] = int.Parse(item), ["cnt"] = cnt });
		}

		// A count however it was stored; 0 when absent.
		private static long Num(JsonNode n) { return n == null ? 0 : long.Parse(n.ToJsonString()); }

		// The super stamina fruit is always usable: it refills AP and, while the event can be played,
		// raises AP no higher than its maximum and starts its fever (with its effect) or extends it.
		private JsonObject UseItem(Account a, int item)
		{
			if (item == ExpStatue) return Spend(a, item.ToString(), 1) ? User(a) : Result(ItemLack);
			if (item != SuperStamina) return Result(ItemCannotUse);
			if (!Spend(a, item.ToString(), 1)) return Result(ItemLack);
			JsonNode cover = Read("game.json")["cover"];
			bool playable = (bool)cover["isPlayable"] && !(bool)cover["isMopUp"];
			int ap = (int)a.player["staminaNow"], max = (int)a.player["staminaMax"];
			a.player["staminaNow"] = playable ? Math.Max(ap, max) : ap + max;
			JsonObject reply = User(a);
			if (!playable) return reply;
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			bool started = a.feverEnd <= now;
			a.feverEnd = Math.Max(a.feverEnd, now) + FeverSeconds;
			reply["cover"] = Cover(a, started);
			return reply;
		}

		private JsonNode Cover(Account a, bool effect)
		{
			JsonNode cover = Read("game.json")["cover"].DeepClone();
			if (a.feverEnd <= DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return cover;
			cover["feverMode"] = 1;
			cover["fever"] = new JsonObject { ["type"] = 1, ["validtime"] = a.feverEnd };
			cover["feverText"] = "FEVER TIME";
			cover["feverEffect"] = effect;
			return cover;
		}

		// The courage pipe brings three points nearer the refill; refused when courage is full.
		private JsonObject RecoverCourage(Account a, string item, int num)
		{
			JsonNode data = a.conquest["data"];
			if (data == null) return Result(ConquestNotJoined);
			JsonNode running = Read("game.json")["subjugation"].AsArray().First(e => (int)e["subjugation_id"] == (int)data["subjugation_id"]);
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (Num(data["cmdRefillTime"]) <= now) return Result(FullCourage);
			if (!Spend(a, item, num)) return Result(ItemLack);
			data["cmdRefillTime"] = Math.Max(now, Num(data["cmdRefillTime"]) - 3 * num * (int)running["recovery_time"]);
			return Conquest(a);
		}

		// The bravery pipe starts BRAVELY TIME, an hour long.
		private JsonObject BraveryTime(Account a)
		{
			JsonNode data = a.conquest["data"];
			if (data == null) return Result(ConquestNotJoined);
			if (!Spend(a, BravePipe.ToString(), 1)) return Result(ItemLack);
			data["bravely_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + BraveSeconds;
			return Conquest(a);
		}

		private JsonObject Conquest(Account a)
		{
			JsonObject reply = User(a);
			reply["conquest"] = new JsonObject { ["data"] = a.conquest["data"].DeepClone() };
			reply["session"] = new JsonObject { ["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
			return reply;
		}

		// The account's link ID, issued at the first asking.
		private JsonObject LinkId(Account a)
		{
			a.linkId = a.linkId ?? Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
			return Result(OK, new JsonObject { ["user"] = new JsonObject { ["dmmmobile"] = new JsonObject {
				["account"] = a.linkId, ["pass_validtime"] = a.linkValid } } });
		}

		// A password of 6 to 12 letters or digits, valid for thirty days.
		private JsonObject SetLinkPassword(Account a, string password)
		{
			if (!System.Text.RegularExpressions.Regex.IsMatch(password, "^[a-zA-Z0-9]{6,12}$")) return Result(InvalidPassword);
			a.linkPassword = password;
			a.linkValid = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30 * 86400;
			return LinkId(a);
		}

		// A stone adds five places to the card box, up to the server's limit.
		private JsonObject ExtendCardBox(Account a)
		{
			if ((int)a.player["cardMax"] + 5 > (int)Read("game.json")["config"]["card_max_limit"]) return Result(CardMaxLimit);
			if (!Spend(a, null, 1)) return Result(StoneNotEnough);
			a.player["cardMax"] = (int)a.player["cardMax"] + 5;
			return User(a);
		}

		// Times in the data are seconds from now (0 for none): the event's at each reply, an account's
		// when the server first loads it; they become times on the server's clock.
		private static readonly string[] TimeKeys = { "event_start", "event_end", "bravely_time", "cmdRefillTime", "escape_at" };

		private static JsonNode FromNow(JsonNode node, long now)
		{
			if (node is JsonObject o)
				foreach (KeyValuePair<string, JsonNode> p in o.ToList())
					if (TimeKeys.Contains(p.Key)) o[p.Key] = Num(p.Value) == 0 ? 0 : Num(p.Value) + now;
					else FromNow(p.Value, now);
			else if (node is JsonArray a)
				foreach (JsonNode n in a) FromNow(n, now);
			return node;
		}

		// The alchemy event whose period holds the server's time; null for none.
		private static JsonNode AlchemyEvent(JsonNode game)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return game["alchemy_events"].AsArray().FirstOrDefault(e => (long)e["start"] <= now && now < (long)e["end"]);
		}

		// The event sent must be the running one; the materials, that many of the account's unlocked
		// weapon cards of each ID, as many as an alchemy takes; the gold enough. They go, and the
		// card the data names comes.
		private JsonObject ExecAlchemy(Account a, Dictionary<string, string> form)
		{
			JsonNode game = Read("game.json");
			int current = (int?)AlchemyEvent(game)?["event_id"] ?? 0, sent = int.Parse(form["event_id"]);
			if (sent != current) return Result(current == 0 ? AlchemyEventFinished : sent == 0 ? AlchemyEventStarted : AlchemyEventChanged,
				new JsonObject { ["alchemyEvent"] = new JsonObject { ["now"] = AlchemyEvent(game)?.DeepClone() } });
			JsonArray cards = a.player["card"].AsArray();
			List<JsonNode> used = new List<JsonNode>();
			string[] ids = form["ids"].Split(','), nums = form["nums"].Split(',');
			for (int i = 0; i < ids.Length && ids[i].Length > 0; i++)
			{
				List<JsonNode> ofId = cards.Where(c => c["ID"].ToString() == ids[i] && (int)c["type"] == Weapon && !((bool?)c["isLock"] ?? false) && !used.Contains(c)).ToList();
				if (ofId.Count < int.Parse(nums[i])) return Result(MaterialLack);
				used.AddRange(ofId.Take(int.Parse(nums[i])));
			}
			JsonNode alchemy = game["alchemy"];
			if (used.Count != (int)alchemy["material_num"]) return Result(MaterialLack);
			if (Num(a.player["gold"]) < (int)alchemy["need_money"]) return Result(NotEnoughGold);
			foreach (JsonNode card in used) cards.Remove(card);
			a.player["gold"] = Num(a.player["gold"]) - (int)alchemy["need_money"];
			JsonObject made = alchemy["result"].DeepClone().AsObject();
			made["idx"] = cards.Select(c => Num(c["idx"])).DefaultIfEmpty(0).Max() + 1;
			cards.Add(made);
			return User(a);
		}

		// A place's treasure or reward, once: its item goes to the account.
		private JsonObject Receive(Account a, string kind, Dictionary<string, string> form, Func<JsonNode, JsonNode> item, Func<JsonNode, JsonNode> num)
		{
			JsonNode area = Map(a)["areas"].AsArray().FirstOrDefault(r => r["areaId"].ToString() == form["area_id"]);
			JsonNode place = area?["places"].AsArray().FirstOrDefault(p => p["placeId"].ToString() == form["place_id"]);
			if (place?[kind] == null) return Result(NoTreasure);
			a.taken.Add(Taken(kind, area, place));
			string id = item(place).ToString();
			Hold(a, id, Held(a, id) + Num(num(place)));
			return User(a);
		}

		// The device moves to the account of that transfer ID and password.
		private JsonObject TransferAccount(Dictionary<string, string> form)
		{
			Account account = Accounts.FirstOrDefault(a => a.transferId == form["id"] && a.password == form["password"]);
			if (account == null) return Result(NoTransferAccount);
			foreach (Account other in Accounts.Where(a => a.uuid == form["uuid"])) other.uuid = null;
			account.uuid = form["uuid"];
			return Result(OK);
		}
	}
}
