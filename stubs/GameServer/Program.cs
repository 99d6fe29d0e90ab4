// Stands in for the game server: an HttpListener on 127.0.0.1 speaking the game's wire format (form field "param" = Cipher-encoded JSON), keeping each user's state, with no game rules.
// It also serves the asset bundles the boot downloads (Content.cs): GET <any path>/<served name>[?version].
// Usage: GameServer [--port N] [--state FILE]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using UnityLibs.Network;

static class Program
{
	// Codes of the game's Rebirth1.Network.ErrorCode.
	const int Error_None = 0, Error_File_Not_Found = 2, Error_Invalid_Params = 4, Error_Session_Time_Out = 6, Error_Parse = 7, Error_Crystal_Not_Enough = 39,
		Error_Achievement_Not_Yet_Achieved = 216, Error_Achievement_Arleady_Receipt = 217, Error_Achievement_Not_Exist = 241;
	const int Error_Item_Not_Exists = 83, Error_Gasoline_Already_Full = 228, Error_Material_Not_Enough = 203, Error_Limit_Extend_Weapon_Count = 233, Error_Limit_Extend_Bike_Count = 234, Error_Limit_Extend_Materia_Count = 235;
	const int Error_Gil_Not_Enough = 40, Error_StrengthenMaterialTicket_Not_Enough = 244, Error_StrengthenTicket_Not_Enough = 245, Error_OverLimitTicket_Not_Exists = 246, Error_MateriaEvoutionTicket_Not_Exists = 247;
	const int Error_Invite_Code_Not_Available = 116, Error_Already_Input_Invite_Code = 221, Error_Serial_Code_Not_Available = 219, Error_Already_Input_Serial_Code = 220;
	const int Error_Raid_Not_Exist = 260;
	const int Error_Friend_Request_Already_Received = 18, Error_Friend_Request_Already_Send = 19, Error_Friend_Count_Limit = 189, Error_Receiver_Friend_Count_Limit = 190;
	const int Error_User_Not_Exist = 186, Error_Search_User_Self = 187;
	static readonly TimeSpan SessionLife = TimeSpan.FromHours(1);
	const int KeepAliveSecond = 60, PrologueMissionId = 1, FirstStoryMissionId = 2, PresetCount = 5;
	const int MenuMissionChapter11Start = 4, TutorialEnd = 24; // GameEnum.TutorialForceProgress

	class Fail : Exception { public readonly int Code; public Fail(int code) { Code = code; } }

	// One request: its data and body, the caller's record {uuid, user, tables} and the rows it changed.
	class Req { public JsonObject Data, Body, Rec; public JsonObject Tables = new JsonObject(); }

	// {next_id, support_page_url, users: {uuid: record}}; sessions live in memory only.
	static JsonObject state;
	static string statePath;
	static readonly Dictionary<string, (string uuid, DateTime seen)> sessions = new Dictionary<string, (string, DateTime)>();

	static readonly string[] NoSession = { "launch", "login", "get_inherit_unique_id", "get_support_page_url", "send_redis" };

	static readonly Dictionary<string, Func<Req, JsonObject>> Handlers = new Dictionary<string, Func<Req, JsonObject>> {
		{ "launch", r => new JsonObject { ["asset_bundle"] = Content.Versions(), ["apple_judging"] = false } },
		{ "login", Login },
		{ "get_inherit_unique_id", InheritId },
		{ "get_support_page_url", r => new JsonObject { ["support_page_url"] = Copy(state["support_page_url"]) ?? "" } },
		{ "send_redis", r => new JsonObject() },
		{ "logging", r => new JsonObject() },
		{ "keep_alive", r => { JsonObject result = new JsonObject { ["user"] = Copy(r.Rec["user"]), ["fever_info"] = Fever(r), ["invite_info"] = InviteInfo(r) }; JsonObject ranking = RankingEventInfo(r); if (ranking != null) result["ranking_event_info"] = ranking; return result; } },
		{ "sync_user_data", All },
		{ "get_mission", All },
		{ "create_character", CreateCharacter },
		{ "update_tutorial_progress", UpdateTutorialProgress },
		{ "change_name", r => Set(r, "name") },
		{ "change_nationality", r => { User(r)["nationality"] = Copy(Rows(r, "nationality").OfType<JsonObject>().FirstOrDefault(x => Id(x["nationality_id"]) == Id(r.Data["nationality_id"]))?["name"]) ?? Copy(r.Data["nationality_id"]); return Result(r); } }, // the client matches the user's nationality to a row's name
		{ "change_introduction", r => Set(r, "introduction") },
		{ "change_equip_preset", r => { JsonNode p = (User(r)["preset"] as JsonArray)?[(int)Id(r.Data["preset_num"])]; if (p != null) { User(r)["equip_weapon_id"] = Copy(p["equip_weapon_id"]); User(r)["equip_bike_id"] = Copy(p["equip_bike_id"]); } return SetAs(r, "set_preset_num", "preset_num"); } },
		{ "set_birthday", r => Set(r, "year", "month") },
		{ "change_user_icon", r => { User(r)["icon"] = Listed(r, "user_icon", r.Data["user_icon_id"]); return With(Result(r), "user_icon", Listed(r, "user_icon", r.Data["user_icon_id"])); } },
		{ "change_equip_bike", r => { Preset(r, "equip_bike_id", "user_bike_id"); return With(SetAs(r, "equip_bike_id", "user_bike_id"), "equip_bike", Listed(r, "user_bike", r.Data["user_bike_id"])); } },
		{ "change_equip_weapon", r => { Preset(r, "equip_weapon_id", "user_weapon_id"); return With(SetAs(r, "equip_weapon_id", "user_weapon_id"), "equip_weapon", Listed(r, "user_weapon", r.Data["user_weapon_id"])); } },
		{ "change_favorite_bike", r => Toggle(r, "user_bike", "user_bike_id") },
		{ "change_favorite_weapon", r => Toggle(r, "user_weapon", "user_weapon_id") },
		{ "change_favorite_friend", r => { JsonObject row = Find(r, "user_friend", r.Data["user_friend_id"]); if (row != null) { row["protected"] = Id(row["protected"]) == 1 ? 0 : 1; Touch(r, "user_friend", row); } return Result(r); } }, // Friend reads the favourite from "protected" (0/1)
		{ "change_protected_materia", r => Toggle(r, "user_materia", "user_materia_id") },
		{ "change_equip_materia", EquipMateria },
		{ "create_bike", r => { Pay(r, "gil", Id(Find(r, "unlock_bike", r.Data["unlock_bike_id"])?["create_cost"]), Error_Gil_Not_Enough); var row = Add(r, "user_bike", Created(r, "user_bike", "unlock_bike", r.Data["unlock_bike_id"])); return With(Result(r), "create_bike", new JsonArray(Copy(row))); } },
		{ "create_weapon", r => { Pay(r, "gil", Id(Find(r, "unlock_weapon", r.Data["unlock_weapon_id"])?["create_cost"]), Error_Gil_Not_Enough); var row = Add(r, "user_weapon", Created(r, "user_weapon", "unlock_weapon", r.Data["unlock_weapon_id"])); return With(Result(r), "create_weapon", new JsonArray(Copy(row))); } },
		{ "decompose_bike", r => Decompose(r, "user_bike", r.Data["user_bike_id"]) },
		{ "decompose_weapon", r => Decompose(r, "user_weapon", r.Data["user_weapon_id"]) },
		{ "sell_materia", r => { foreach (JsonNode id in r.Data["user_materia_ids"] as JsonArray ?? new JsonArray()) Give(r, 1, null, Id(Find(r, "user_materia", id)?["sell_price"])); return Delete(r, "user_materia", r.Data["user_materia_ids"]); } }, // each sold row's sell_price in gil
		{ "receive_gift", ReceiveGift },
		{ "sell_material", SellMaterial },
		{ "request_friend", r => { Requestable(r, r.Data["request_user_id"]); JsonObject sent = Add(r, "user_friend_request", Other(r.Data["request_user_id"], "user_friend_request")); Received(sent, r.Data["request_user_id"], Other(User(r)["user_id"], "user_friend_request")); return Result(r); } },
		{ "accept_friend", AcceptFriend },
		{ "reject_friend", r => { Unfriended(Record(r.Data["friend_id"]), User(r)["user_id"]); return Delete(r, "user_friend", new JsonArray(Rows(r, "user_friend").OfType<JsonObject>().Where(x => Id(x["user_id"]) == Id(r.Data["friend_id"])).Select(x => Copy(x["id"])).ToArray())); } }, // friend_id is the friend's user id
		{ "request_reject_friend", r => Delete(r, "user_friend_request", r.Data["request_id"]) },
		{ "request_cancel_friend", r => Delete(r, "user_friend_request", r.Data["cancel_request_id"]) },
		{ "search_user", SearchUser },
		{ "get_ranking", Ranking },
		{ "get_assistant", r => new JsonObject { ["assistant"] = Copy(Rows(r, "assistant")) } },
		{ "get_materia_library", r => new JsonObject { ["materia_library"] = new JsonObject() } },
		{ "get_weapon_library", r => new JsonObject { ["weapon_libraries"] = Copy(Rows(r, "weapon_libraries")) } },
		{ "get_developer_payload", r => new JsonObject { ["product_id"] = Copy(r.Data["product_id"]), ["developer_payload"] = Guid.NewGuid().ToString("N") } },
		{ "start_bridge_transaction", r => new JsonObject { ["bridge_trans_id"] = Guid.NewGuid().ToString("N") } },
		// Game-rule endpoints whose reply the client reads more from: the rows the request names (made when the state has none), else neutral values.
		{ "get_tutorial_materia", r => new JsonObject { ["materia"] = new JsonArray() } },
		{ "evolve_materia", r => { Spend(r, Error_MateriaEvoutionTicket_Not_Exists, "user_materia", r.Data["material_materia_id"]); JsonNode m = Named(r, "user_materia", r.Data["materia_id"]); return With(Touched(r), "evolve_materia", new JsonArray(m)); } },
		{ "strengthen_materia", r => { Spend(r, 0, "user_materia", r.Data["materia_ids"]); JsonNode m = Named(r, "user_materia", r.Data["target_materia_id"]); return With(Touched(r), "materia", m); } },
		{ "recovery_supporter", RecoverySupporter },
		{ "over_limit_weapon", r => { Spend(r, Error_OverLimitTicket_Not_Exists, "user_weapon", r.Data["material_weapon_id"]); JsonNode w = Named(r, "user_weapon", r.Data["over_limit_weapon_id"]); return With(Touched(r), "over_limit_weapon", new JsonArray(w)); } },
		{ "over_limit_bike", r => { Spend(r, Error_OverLimitTicket_Not_Exists, "user_bike", r.Data["material_bike_id"]); JsonNode b = Named(r, "user_bike", r.Data["over_limit_bike_id"]); return With(Touched(r), "over_limit_bike", new JsonArray(b)); } },
		{ "strengthen_weapon", Strengthen },
		{ "strengthen_bike", Strengthen },
		{ "start_mission", StartMission },
		{ "end_mission", EndMission },
		{ "add_reward", AddReward },
		{ "add_raid_reward", AddRaidReward },
		{ "send_rescue", SendRescue },
		{ "receive_achievement", r => ReceiveAchievements(r, new[] { Find(r, "user_achievement", r.Data["id"]) ?? throw new Fail(Error_Achievement_Not_Exist) }) },
		{ "receive_achievement_all", r => ReceiveAchievements(r, Rows(r, "user_achievement").OfType<JsonObject>().Where(a => Bool(a["is_clear"]) && !Bool(a["is_receipt"])).ToArray()) },
		{ "gem_exchange_item", GemExchangeItem },
		{ "input_serial_code", InputSerialCode },
		{ "draw_roulette", DrawRoulette },
		{ "get_mission_detail", r => { JsonObject d = With(Touched(r), "mission_id", Copy(r.Data["mission_id"])), row = StateRow("mission", "id", Id(r.Data["mission_id"])); foreach (string k in new[] { "first_rank_reward", "bonus_reward", "clear_reward", "boss", "enemy" }) d[k] = Copy(row?[k]) ?? new JsonArray(); return d; } }, // the lists of the state's own row of the mission (state "mission", seeded in FILE), else empty
		{ "get_material_equipment_info", MaterialEquipmentInfo },
		{ "finish_bridge_transaction", FinishBridge },
		{ "pre_composition", PreComposition },
		{ "input_invite_code", InputInviteCode },
		{ "use_crystal", UseCrystal },
		{ "mako_compose_weapon", MakoCompose },
		{ "mako_compose_bike", MakoCompose },
	};

	// Endpoints whose work is game rules: they answer the user and the stored rows the request names (user_bike_id -> user_bike, ...).
	static readonly string[] Actions = {
		"mako_decompose_bike", "mako_decompose_weapon",
		"remove_all_equip_materia", "retire_mission", "add_raid_roulette_reward",
		"get_library", "get_way_of_take_material", "double_up", "recovery_life", "talk_supporter",
		"extend_possession", "SendReceipt",
	};

	static int Main(string[] args)
	{
		int port = 18080;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--state") statePath = args[++i];
		}
		foreach (string name in Actions) Handlers[name] = Touched;
		state = statePath != null && File.Exists(statePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(statePath)) : new JsonObject();
		if (state["users"] == null) state["users"] = new JsonObject();
		// rows seeded in the state file get every column of their table (the given fields, else blank values)
		foreach (var user in Users) foreach (var table in ((JsonObject)user.Value["tables"]).Where(t => Columns.ContainsKey(t.Key) && t.Value is JsonArray)) foreach (JsonObject row in ((JsonArray)table.Value).OfType<JsonObject>()) foreach (var col in Blank(table.Key, row)) if (row[col.Key] == null) row[col.Key] = Copy(col.Value);

		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("[server] listening on http://127.0.0.1:" + port + "/");
		while (true) {
			// a connection that closes without a request (a port probe) or a client gone mid-reply ends only that exchange
			try {
				HttpListenerContext ctx = listener.GetContext();
				try { Serve(ctx); } catch (Exception e) { Console.WriteLine("[server] " + e); }
				ctx.Response.Close();
			} catch (Exception e) { Console.WriteLine("[server] " + e.Message); }
		}
	}

	static void Serve(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath;
		if (ctx.Request.HttpMethod != "POST") {
			// Files the client fetches by URL are asset bundles (cWWW, from its own CDN setting); one the content
			// folder lacks is art that isn't here, served as a bundle of one blank object (its assets load blank).
			byte[] bundle = Content.Bundle(path.Substring(path.LastIndexOf('/') + 1));
			ctx.Response.StatusCode = 200;
			ctx.Response.OutputStream.Write(bundle, 0, bundle.Length);
			Console.WriteLine(ctx.Request.HttpMethod + " " + path + " -> " + ctx.Response.StatusCode);
			return;
		}
		string endpoint = path.Substring(path.LastIndexOf('/') + 1);
		string form = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
		int code = Error_None;
		JsonObject result = new JsonObject(), body = null;
		string session = null;
		try {
			string param = form.Split('&').Select(p => p.Split('=', 2)).Where(p => p[0] == "param").Select(p => WebUtility.UrlDecode(p[1]).Replace(' ', '+')).FirstOrDefault();
			try { body = (JsonObject)JsonNode.Parse(Cipher.Instance.decode(Encoding.ASCII.GetBytes(param))); } catch (Exception) { throw new Fail(Error_Parse); }
			session = body["session_id"]?.ToString();
			Func<Req, JsonObject> handler;
			if (!Handlers.TryGetValue(endpoint, out handler)) throw new Fail(Error_File_Not_Found);
			var req = new Req { Body = body, Data = body["data"] as JsonObject ?? new JsonObject() };
			if (!NoSession.Contains(endpoint)) {
				if (session == null || !sessions.ContainsKey(session) || DateTime.Now - sessions[session].seen > SessionLife) throw new Fail(Error_Session_Time_Out);
				sessions[session] = (sessions[session].uuid, DateTime.Now);
				req.Rec = (JsonObject)Users[sessions[session].uuid];
			}
			result = handler(req);
			if (req.Rec != null) Count(req.Rec, result["user"] as JsonObject);
			if (statePath != null) File.WriteAllText(statePath, state.ToJsonString());
		} catch (Fail f) {
			code = f.Code;
		}
		var reply = new JsonObject { ["result"] = result, ["result_code"] = code, ["app_version"] = GameConfig.getVersionString(), ["server_time"] = Now() };
		byte[] bytes = Encoding.ASCII.GetBytes(Cipher.Instance.encode(reply.ToJsonString()));
		ctx.Response.ContentType = "text/plain";
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		Console.WriteLine("POST " + path + " session=" + (session ?? "-") + " -> " + code);
	}

	static JsonObject Users { get { return (JsonObject)state["users"]; } }

	static string Uuid(Req r) { return r.Data["system_info"]?["device_unique_identifier"]?.ToString() ?? throw new Fail(Error_Invalid_Params); }

	// A new user is told from a known one by the device identifier it sends.
	static JsonObject Login(Req r)
	{
		string uuid = Uuid(r);
		bool isNew = Users[uuid] == null;
		if (isNew) {
			long id = NextId();
			Users[uuid] = new JsonObject { ["uuid"] = uuid, ["user"] = new JsonObject { ["id"] = id, ["user_id"] = id.ToString(), ["invite_code"] = id.ToString(), ["name"] = "", ["user_state"] = 1, ["icon"] = new JsonArray(new JsonObject { ["id"] = "0", ["name"] = "", ["asset_bundle_name"] = "" }) }, ["tables"] = new JsonObject(), ["created"] = Now() };
			// the standing and limits a user row carries (gv.User): the client's own starting values (cBattleParam.StartParams: level 1, exp 0, next_exp 100, 5 friends, 100 gasoline), room for 100 of each kept kind
			foreach (var f in new Dictionary<string, long> { ["level"] = 1, ["exp"] = 0, ["next_exp"] = 100, ["limited_friend_count"] = 5, ["max_gasoline"] = 100, ["limited_gift_count"] = 100, ["limited_weapon_count"] = 100, ["limited_bike_count"] = 100, ["limited_materia_count"] = 100 }) Users[uuid]["user"][f.Key] = f.Value;
		}
		string session = Guid.NewGuid().ToString("N");
		sessions[session] = (uuid, DateTime.Now);
		r.Rec = (JsonObject)Users[uuid];
		JsonObject result = All(r);
		result["session_id"] = session;
		result["user_state"] = Copy(User(r)["user_state"]);
		result["fever_info"] = Fever(r);
		result["invite_info"] = InviteInfo(r);
		result["is_new_user"] = isNew;
		result["keep_alive_second"] = KeepAliveSecond;
		foreach (string key in Settings.Select(p => p.Key).Concat(OptionalSettings.Where(k => state[k] != null))) result[key] = Setting(key);
		LoginBonus(r, result);
		return result;
	}

	// The game's settings, sent at login (LoginResponse reads one key each): the state file's value under that key, else these plain defaults
	// (the continue's and the result roulette's gems are the client's own fallbacks, mbContinuePanel and cResultRoulette.calcGem).
	static readonly JsonObject Settings = new JsonObject {
		["one_recover_gasoline_time"] = 300, ["recover_gasoline_gem"] = 10, ["recover_supporter_gem"] = 10, ["continue_mission_gem"] = 128, ["fever_time_span"] = 0,
		["mako_compose_support_item_id"] = new JsonArray("801", "802", "803"), ["mako_compose_support_item_asset_name"] = new JsonArray("", "", ""), // the mako boosters: user_item rows with these item_id (material_type 15)
		["mako_compose_support_item_rarity"] = new JsonArray(1, 2, 3), ["mako_compose_support_item_rank"] = new JsonArray(1, 2, 3),
		["mako_release_tool_name"] = "", ["mako_release_tool_asset_name"] = "", ["mako_release_tool_rarity"] = 1,
		["extend_weapon_gem"] = 10, ["extend_bike_gem"] = 10, ["extend_materia_gem"] = 10, ["extend_friend_gem"] = 10, ["extend_weapon_count"] = 5, ["extend_bike_count"] = 5, ["extend_materia_count"] = 5, ["extend_friend_count"] = 5,
		["extend_weapon_limit"] = 500, ["extend_bike_limit"] = 500, ["extend_materia_limit"] = 500,
		["roulette_use_gem_1"] = 16, ["roulette_use_gem_2"] = 50, ["roulette_use_gem_3"] = 100, ["roulette_use_gem_4"] = 200, ["roulette_use_gem_5"] = 400, ["roulette_use_gem_6"] = 700, ["roulette_use_gem_7"] = 1000, ["roulette_use_gem_8"] = 5000, ["roulette_use_gem_9"] = 9999,
		["invite_limit"] = 10, ["usable_invite"] = true, ["usable_facebook"] = false, ["is_usable_item_excahnge"] = true, ["is_usable_auto_play"] = true, ["is_service_end"] = false,
		["information_url"] = "", ["information_update_time"] = "", ["data_buckup_help_url"] = "", ["promotion_code_product_key"] = new JsonArray(),
	};
	// the ticket icons of the strengthen, over-limit and evolve screens: <ticket>_asset_name, _rarity, _icon_background
	static readonly string[] Tickets = { "strengthen_material_ticket", "strengthen_ticket", "weapon_strengthen_ticket", "bike_strengthen_ticket", "over_limit_ticket", "weapon_over_limit_ticket", "bike_over_limit_ticket", "materia_evolve_ticket" };
	// the label colours the raid history's countdown reads (gv.DifineColor: Label_0 for a day or more left, Label_1..Label_23 by hours left, Label_Time_Minutes under an hour; [r, g, b, a]): white and, under an hour, red
	static Program()
	{
		foreach (string t in Tickets) { Settings[t + "_asset_name"] = ""; Settings[t + "_rarity"] = 1; Settings[t + "_icon_background"] = 0; }
		var colors = new JsonObject { ["Label_Time_Minutes"] = new JsonArray(1, 0, 0, 1) };
		for (int i = 0; i < 24; i++) colors["Label_" + i] = new JsonArray(1, 1, 1, 1);
		Settings["difine_color"] = colors;
	}
	// settings sent only where the state sets them (no plain default): the service's last day, the raid period (gv.RaidStartDate, RaidEndDate, AddRaidRewardEndDate)
	static readonly string[] OptionalSettings = { "service_last_date", "raid_start_date", "raid_end_date", "add_raid_reward_end_date" };

	static JsonNode Setting(string key) { return Copy(state[key] ?? Settings[key]); }

	// The daily login bonus: the state file may hold its schedule (state "login_bonus": one list of rewards a day); a user's first login of a day moves on a day, after the last back to the first.
	static void LoginBonus(Req r, JsonObject result)
	{
		if (!(state["login_bonus"] is JsonArray days) || days.Count == 0 || (string)r.Rec["bonus_date"] == DateTime.Now.ToString("yyyy-MM-dd")) return;
		r.Rec["bonus_date"] = DateTime.Now.ToString("yyyy-MM-dd");
		r.Rec["bonus_day"] = Id(r.Rec["bonus_day"]) % days.Count + 1;
		result["login_bonus"] = new JsonObject { ["day_count"] = Id(r.Rec["bonus_day"]), ["bonus_list"] = Copy(days) };
	}

	// A new character; one keeping the tutorial starts it forced, from its start, on the prologue: the mission the client counts as id 1 (cBattleParam.IsPrologueMission).
	static JsonObject CreateCharacter(Req r)
	{
		bool skip = Bool(r.Data["tutorial_skip"]);
		User(r)["user_state"] = skip ? 4 : 2;
		// A character starts with a weapon and a bike, equipped (blank rows: kind 0, which the client takes as its default kind, but for the state's own kinds).
		User(r)["equip_weapon_id"] = Add(r, "user_weapon", Blank("user_weapon", Start("weapon", new JsonObject { ["attack_power"] = 100, ["limit_point"] = 1 })))["id"].GetValue<long>(); // the plainest weapon that can cut: the attack and the limit point (a hit's energy) the client gives a weapon of its own (cWeapon())
		User(r)["equip_bike_id"] = Add(r, "user_bike", Blank("user_bike", Start("bike", new JsonObject { ["hit_point"] = 1000, ["speed_limit_rate_1"] = 1, ["speed_limit_rate_2"] = 1, ["speed_limit_rate_3"] = 1, ["speed_limit_rate_4"] = 1, ["limit_point"] = 1 })))["id"].GetValue<long>(); // the plainest bike that can ride: hit points to lose, a kill's energy at every speed as it is, the client's own limit point (cBike())
		// The equipment presets (the custom menu's 5 preset buttons), each holding the starting weapon and bike.
		User(r)["preset"] = new JsonArray(Enumerable.Range(0, PresetCount).Select(i => (JsonNode)new JsonObject { ["equip_weapon_id"] = Copy(User(r)["equip_weapon_id"]), ["equip_bike_id"] = Copy(User(r)["equip_bike_id"]) }).ToArray());
		User(r)["set_preset_num"] = 0;
		if (!skip) User(r)["tutorial"] = new JsonObject { ["is_force"] = true, ["force_progress"] = 0 };
		var missions = new JsonArray();
		foreach (long id in skip ? new long[] { PrologueMissionId } : new long[] { PrologueMissionId, FirstStoryMissionId }) {
			// the prologue is the plain local mission (cMissionTable.ThemeData.cs): its one clear condition is the boss (MissionConditionType 1, the mission's first boss);
			// it opens the first normal chapter (mission_category 0) for every new character, the one skipping the tutorial too (UI_Mission lists the chapters it has);
			// one keeping the tutorial has the chapter's first story mission after it (the local table's 2, listed first), where the forced tutorial leads (MenuMissionChapter11Start)
			var mission = new JsonObject { ["id"] = id, ["chapter_id"] = 1, ["description"] = "", ["event_mission_id"] = 0,
				["reward_items"] = new JsonObject { ["first_rank_reward"] = new JsonArray(), ["item_bonus"] = new JsonArray(), ["clear_reward"] = new JsonArray() }, // no rewards (no master data), in the form UI_MissionStatus reads
				["clear_condition"] = new JsonArray(new JsonObject { ["id"] = "1", ["mission_id"] = id.ToString(), ["type"] = "1", ["target_id"] = "1", ["target_name"] = "", ["need_value"] = "1", ["icon_asset_bundle_name"] = "" }),
				// the limit points and rates the client gives a mission of its own (cMissionData): a hit's energy as the weapon's limit point
				["gimmick_nice_limit_point"] = 1, ["gimmick_cool_limit_point"] = 3, ["boss_attack_nice_limit_point"] = 1, ["boss_attack_cool_limit_point"] = 3, ["mission_limit_rate"] = 1, ["strong_element_limit_rate"] = 3, ["weak_element_limit_rate"] = 0.5 };
			foreach (string tier in new[] { "first_rank_reward_creatable", "clear_reward_creatable", "item_bonus_creatable", "first_rank_reward_recommend", "item_bonus_recommend" }) {
				mission[tier + "_name"] = 0;
				if (tier.EndsWith("creatable")) mission[tier + "_material_name"] = 0;
			}
			// the state's own row of the mission (state "mission", seeded in FILE: its gil, experience, reward_items) gives its fields
			foreach (var f in StateRow("mission", "id", id) ?? new JsonObject()) mission[f.Key] = Copy(f.Value);
			missions.Add(Blank("mission", mission));
		}
		Rows(r, "mission_progress").Add(new JsonObject { ["mission"] = missions, ["chapter"] = new JsonArray(new JsonObject { ["mission_category"] = 0, ["chapter_id"] = 1, ["name"] = 0, ["limit_time"] = Now(), ["is_new"] = true, ["is_clear"] = false }) });
		JsonObject result = Set(r, "name");
		if (!skip) result["first_mission_id"] = PrologueMissionId.ToString();
		return result;
	}

	// A new character's weapon or bike: its plain fields, then those of the state's own row (state "start_weapon", "start_bike", seeded in FILE: its kind, weapon_id or bike_id).
	static JsonObject Start(string what, JsonObject fields) { foreach (var f in state["start_" + what] as JsonObject ?? new JsonObject()) fields[f.Key] = Copy(f.Value); return fields; }

	// The equipment a change_equip_* request puts in the preset it names (select_preset; none when the field is left out).
	static void Preset(Req r, string userKey, string dataKey)
	{
		if (r.Data["select_preset"] != null && User(r)["preset"] is JsonArray list && Id(r.Data["select_preset"]) < list.Count) list[(int)Id(r.Data["select_preset"])][userKey] = Copy(r.Data[dataKey]);
	}

	// The preview of a custom action (custom_category, custom_execute_type as GameEnum numbers them): the rows it names, no change (no rules), success 0.
	static JsonObject PreComposition(Req r)
	{
		string[] category = { "", "weapon", "bike", "materia" }, type = { "", "create", "strengthen", "decomposition", "over_limit", "evolve", "mako_composition" };
		long c = Id(r.Data["custom_category"]), t = Id(r.Data["custom_execute_type"]);
		string key = t == 6 ? "mako_composition_value" : (c < category.Length ? category[c] : "") + "_" + (t < type.Length ? type[t] : "") + "_value";
		JsonObject value = new JsonObject();
		// a materia evolution's preview: the named materia as it stands (no rules), under the evolve_ names the client reads
		JsonObject materia = c == 3 && t == 5 ? Find(r, "user_materia", r.Data["id"]) : null;
		if (materia != null) foreach (string col in "name level experience next_experience rarity effect_type attack_power recovery_time effect_description asset_bundle_name".Split(' ')) value["evolve_" + col] = Copy(materia[col]);
		if (materia != null) value["evolve_limit_level"] = Copy(materia["max_level"]);
		// a mako composition's preview: the element of the materia it uses (else none), and for no booster ("0") and each booster of the settings
		// the cost and, per rank (GameEnum.MakoCompositionRank F..A), the rate and added value: none (no rules)
		if (t == 6) {
			JsonObject used = Id(r.Data["addition"]?["material"]?["item_type"]) == 4 ? Find(r, "user_materia", r.Data["addition"]["material"]["user_item_id"]) : null;
			value["element"] = Id(used?["element"]);
			value["params"] = new JsonArray(new[] { "0" }.Concat(Setting("mako_compose_support_item_id").AsArray().Select(x => x.ToString())).Select(id => (JsonNode)new JsonObject { ["support_item_id"] = id, ["cost"] = 0,
				["effects"] = new JsonArray(Enumerable.Range(1, 6).Select(rank => (JsonNode)new JsonObject { ["rank"] = rank, ["rate"] = 0, ["add_value"] = 0 }).ToArray()) }).ToArray());
		}
		return With(With(Touched(r), key, value), "success", 0);
	}

	// use_crystal, purpose as GameEnum.Shop numbers them: the continue (1) takes continue_mission_gem; a box extension (3 materia, 5 friends, 7 weapons, 9 bikes) takes
	// extend_<box>_gem and adds extend_<box>_count to the user's limited_<box>_count (refused at extend_<box>_limit); a gasoline recovery (2) takes recover_gasoline_gem and fills the
	// gasoline (refused when full), or takes one of the user's tickets (user_item with the request's item_id) and adds its effect_value in percent of max_gasoline
	// (the client shows the gem recovery as 100). The gasoline stands as gv.User reads it: full again at recovery_gasoline_time, one unit every one_recover_gasoline_time seconds.
	// A raid battle's continue (user_raid_id) takes its boss_damage off the raid's hit points, as its end does, and answers the raid's hit points left (raid_boss_now_hp).
	static JsonObject UseCrystal(Req r)
	{
		long purpose = Id(r.Data["purpose"]), max = Id(User(r)["max_gasoline"]), unit = Math.Max(1, Id(Setting("one_recover_gasoline_time")));
		DateTime full = DateTime.TryParse(User(r)["recovery_gasoline_time"]?.ToString(), out DateTime at) && at > DateTime.Now ? at : DateTime.Now;
		long gasoline = Id(User(r)["gasoline"]) > max ? Id(User(r)["gasoline"]) : Math.Max(0, max - (long)Math.Ceiling((full - DateTime.Now).TotalSeconds / unit));
		if (purpose == 2 && Bool(r.Data["is_use_ticket"])) {
			JsonObject ticket = UseTicket(r, r.Data["item_id"], Error_Item_Not_Exists);
			gasoline += max * Id(ticket["effect_value"]) / 100;
		} else {
			if (purpose == 2 && gasoline >= max) throw new Fail(Error_Gasoline_Already_Full);
			string box = purpose == 3 ? "materia" : purpose == 5 ? "friend" : purpose == 7 ? "weapon" : purpose == 9 ? "bike" : null;
			long gems = purpose == 1 ? Id(Setting("continue_mission_gem")) : purpose == 2 ? Id(Setting("recover_gasoline_gem")) : box != null ? Id(Setting("extend_" + box + "_gem")) : 0;
			if (box != null && Setting("extend_" + box + "_limit") != null && Id(User(r)["limited_" + box + "_count"]) >= Id(Setting("extend_" + box + "_limit")))
				throw new Fail(box == "weapon" ? Error_Limit_Extend_Weapon_Count : box == "bike" ? Error_Limit_Extend_Bike_Count : Error_Limit_Extend_Materia_Count);
			Pay(r, "crystal", gems, Error_Crystal_Not_Enough);
			if (purpose == 2) gasoline = max;
			if (box != null) User(r)["limited_" + box + "_count"] = Id(User(r)["limited_" + box + "_count"]) + Id(Setting("extend_" + box + "_count"));
		}
		if (purpose == 2) {
			User(r)["gasoline"] = gasoline;
			User(r)["recovery_gasoline_time"] = DateTime.Now.AddSeconds(Math.Max(0, max - gasoline) * unit).ToString("yyyy-MM-dd HH:mm:ss");
		}
		if (purpose == 1 && r.Data["user_raid_id"] != null) { long left = Id(RaidDamage(r)["now_hp"]); return With(Touched(r), "raid_boss_now_hp", left); }
		return Touched(r);
	}

	// A supporter out on a sortie (its sortie_time to come) made available: with one of the user's tickets the request names (user_item with its item_id; none:
	// Error_Item_Not_Exists) its sortie_time comes the ticket's effect_value seconds sooner, else recover_supporter_gem are taken (too few: Error_Crystal_Not_Enough)
	// and it is available at once.
	static JsonObject RecoverySupporter(Req r)
	{
		JsonObject supporter = Find(r, "user_supporter", r.Data["user_supporter_id"]) ?? throw new Fail(Error_Invalid_Params);
		if (r.Data["item_id"] != null) {
			JsonObject ticket = UseTicket(r, r.Data["item_id"], Error_Item_Not_Exists);
			supporter["sortie_time"] = DateTime.Parse(supporter["sortie_time"].ToString()).AddSeconds(-Id(ticket["effect_value"])).ToString("yyyy-MM-dd HH:mm:ss");
		} else {
			Pay(r, "crystal", Id(Setting("recover_supporter_gem")), Error_Crystal_Not_Enough);
			supporter["sortie_time"] = Now();
		}
		Touch(r, "user_supporter", supporter);
		return With(Result(r), "supporter", Copy(supporter));
	}

	// A mako composition spends what it uses: the mako stone (user_material_id, a user_item row) by its need_count, the materia, the booster (user_support_item_id) by one;
	// the weapon or bike comes back as it stands (no rules).
	static JsonObject MakoCompose(Req r)
	{
		foreach (string key in new[] { "user_material_id", "user_support_item_id" }) {
			if (r.Data[key] == null) continue;
			JsonObject item = Find(r, "user_item", r.Data[key]);
			long spent = key == "user_material_id" ? Math.Max(1, Id(item?["need_count"])) : 1;
			if (item == null || Id(item["count"]) < spent) throw new Fail(Error_Material_Not_Enough);
			item["count"] = Id(item["count"]) - spent;
			Touch(r, "user_item", item);
		}
		JsonObject result = Touched(r);
		if (r.Data["user_materia_id"] != null) { Delete(r, "user_materia", r.Data["user_materia_id"]); result["tables"] = Copy(r.Tables); }
		return result;
	}

	// What a strengthen, over-limit or evolution names is spent: one ticket of its ticket_type (a user_item row of that material_type; none: the code the screen
	// tells), the materials it lists (user_item by item_id, item_count each; too few: Error_Material_Not_Enough) and the spare rows of the table (ids, 0 for none).
	static void Spend(Req r, int noTicket, string spareTable, JsonNode spareIds)
	{
		JsonObject ticket = Bool(r.Data["is_use_ticket"]) ? Rows(r, "user_item").OfType<JsonObject>().FirstOrDefault(x => Id(x["material_type"]) == Id(r.Data["ticket_type"]) && Id(x["count"]) > 0) ?? throw new Fail(noTicket) : null;
		var used = (r.Data["material"] as JsonArray ?? new JsonArray()).Select(m => (row: Item(r, m["item_id"]), count: Id(m["item_count"]))).ToList();
		if (used.Any(u => u.row == null || Id(u.row["count"]) < u.count)) throw new Fail(Error_Material_Not_Enough);
		if (ticket != null) used.Add((ticket, 1));
		foreach (var u in used) { u.row["count"] = Id(u.row["count"]) - u.count; Touch(r, "user_item", u.row); }
		if (spareTable != null) Delete(r, spareTable, new JsonArray((spareIds as JsonArray ?? new JsonArray(Copy(spareIds))).Where(id => Id(id) != 0).Select(Copy).ToArray()));
	}

	// A weapon or bike strengthened spends its ticket (GameEnum.MaterialType 4: StrengthenMaterialTicket, else a strengthen ticket) and materials.
	static JsonObject Strengthen(Req r)
	{
		Spend(r, Id(r.Data["ticket_type"]) == 4 ? Error_StrengthenMaterialTicket_Not_Enough : Error_StrengthenTicket_Not_Enough, null, null);
		return Touched(r);
	}

	// A fresh id for handing the account on; a device's user keeps the last one given (a device with no user yet gets one too).
	static JsonObject InheritId(Req r)
	{
		string id = Guid.NewGuid().ToString("N");
		if (Users[Uuid(r)] is JsonObject rec) rec["inherit_id"] = id;
		return new JsonObject { ["new_id"] = id };
	}

	// gv.FeverTime reads friend_count, point and start_date; the server keeps no points, so it counts from the user's creation.
	static JsonObject Fever(Req r)
	{
		return new JsonObject { ["friend_count"] = Rows(r, "user_friend").Count, ["point"] = 0, ["start_date"] = Copy(r.Rec["created"]) ?? Now() };
	}

	// The user row's counts (gv.User) follow the user's rows: weapons, bikes, materia, friends, and the gifts not received; the reply's user row too.
	static void Count(JsonObject rec, JsonObject reply)
	{
		foreach (string kind in new[] { "weapon", "bike", "materia", "friend", "gift" }) {
			rec["user"][kind + "_count"] = (rec["tables"]["user_" + kind] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Count(x => !Bool(x["deleted"]) && !Bool(x["received"]));
			if (reply != null) reply[kind + "_count"] = Copy(rec["user"][kind + "_count"]);
		}
	}

	// The tutorial the client reports as seen (GameEnum.TutorialType: 0 Custom, 1 MissionSelect) is no longer to be shown (gv.User reads tutorial.is_show_*).
	static JsonObject UpdateTutorialProgress(Req r)
	{
		string[] shown = { "is_show_custom_tutorial", "is_show_mission_select" };
		long type = Id(r.Data["tutorial_type"]);
		if (!(User(r)["tutorial"] is JsonObject)) User(r)["tutorial"] = new JsonObject();
		if (type < shown.Length) User(r)["tutorial"][shown[type]] = false;
		return Set(r, "tutorial_type");
	}

	// gv.InviteInfoData: how many users entered this user's code, the code this user entered, and the rewards (for entering a code, the state's `input_invite_code_reward`, else one zero reward (the client shows the first);
	// for inviting, the user's seeded `invite_reward` groups, else none).
	static JsonObject InviteInfo(Req r)
	{
		string mine = User(r)["invite_code"]?.ToString();
		return new JsonObject {
			["invite_count"] = OtherUsers().Count(u => mine != null && u["input_invite_code"]?.ToString() == mine),
			["is_input_invite_code"] = User(r)["input_invite_code"] != null,
			["input_invite_code"] = Copy(User(r)["input_invite_code"]) ?? "",
			["input_invite_code_reward"] = Copy(state["input_invite_code_reward"]) ?? new JsonArray(new JsonObject { ["item_type"] = 0, ["name"] = 0, ["rarity"] = 0, ["icon_background"] = 0, ["asset_bundle_name"] = "", ["count"] = 0 }),
			["invite_reward"] = Copy(User(r)["invite_reward"]) ?? new JsonArray() }; // the reward table, where the state seeds one
	}

	// A code is entered once, and only another user's code. The user gets the state's input_invite_code_reward as gifts; the code's holder, whose invite count
	// the entry raises, gets as gifts the rewards of its invite_reward group of that count (seen at its next sync).
	static JsonObject InputInviteCode(Req r)
	{
		if (User(r)["input_invite_code"] != null) throw new Fail(Error_Already_Input_Invite_Code);
		string code = r.Data["input_code"]?.ToString();
		if (!OtherUsers().Any(u => u != User(r) && u["invite_code"]?.ToString() == code)) throw new Fail(Error_Invite_Code_Not_Available);
		User(r)["input_invite_code"] = code;
		foreach (JsonNode reward in state["input_invite_code_reward"] as JsonArray ?? new JsonArray()) Add(r, "user_gift", GiftRow(reward));
		var inviter = (JsonObject)Users.Select(p => p.Value).First(u => u != r.Rec && u["user"]["invite_code"]?.ToString() == code);
		long count = OtherUsers().Count(u => u["input_invite_code"]?.ToString() == code);
		foreach (JsonNode group in (inviter["user"]["invite_reward"] as JsonArray ?? new JsonArray()).Where(g => Id(g["invite_count"]) == count))
			foreach (JsonNode reward in group["rewards"] as JsonArray ?? new JsonArray()) { JsonObject gift = GiftRow(reward); gift["id"] = NextId(); Rows(inviter, "user_gift").Add(gift); }
		return With(Result(r), "invite_info", InviteInfo(r));
	}

	// A gift (a user_gift row, as the gift box reads it) of the given fields: by default a gift of nothing with no message, got now and with no time limit.
	static JsonObject GiftRow(JsonNode fields)
	{
		var row = new JsonObject { ["item_id"] = "0", ["name"] = "", ["rarity"] = 1, ["icon_background"] = 0, ["count"] = 0, ["item_type"] = 0, ["message"] = "", ["limited_time"] = "9999-12-31 23:59:59", ["get_time"] = Now(), ["received"] = 0, ["asset_bundle_name"] = "" };
		foreach (var f in fields as JsonObject ?? new JsonObject()) row[f.Key] = Copy(f.Value);
		return row;
	}

	// A serial code (the state's serial_code: code -> the gifts it gives, each a gift row's fields) gives its gifts once a user (the record's entered_serial_code),
	// as new gifts; an unknown code is refused (Error_Serial_Code_Not_Available), one the user entered before too (Error_Already_Input_Serial_Code).
	static JsonObject InputSerialCode(Req r)
	{
		string code = r.Data["input_code"]?.ToString() ?? "";
		JsonArray gifts = (state["serial_code"] as JsonObject)?[code] as JsonArray ?? throw new Fail(Error_Serial_Code_Not_Available);
		if (!(r.Rec["entered_serial_code"] is JsonArray used)) r.Rec["entered_serial_code"] = used = new JsonArray();
		if (used.Any(c => c.ToString() == code)) throw new Fail(Error_Already_Input_Serial_Code);
		used.Add(code);
		JsonNode[] given = gifts.Select(g => Copy(Add(r, "user_gift", GiftRow(g)))).ToArray();
		return With(Result(r), "get_gifts", new JsonArray(given));
	}

	static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

	static JsonObject AcceptFriend(Req r)
	{
		JsonObject request = Find(r, "user_friend_request", r.Data["request_id"]);
		if (FriendsFull(r.Rec)) throw new Fail(Error_Friend_Count_Limit);
		if (request != null && FriendsFull(Record(request["user_id"]))) throw new Fail(Error_Receiver_Friend_Count_Limit);
		Delete(r, "user_friend_request", r.Data["request_id"]);
		if (request != null) Add(r, "user_friend", Other(request["user_id"], "user_friend"));
		if (request != null) Befriended(Record(request["user_id"]), request["id"], User(r)["user_id"]);
		return Result(r);
	}

	// The sender's half of an accepted request, seen at its next sync: its request (same id) is closed and the accepting user is its friend.
	static void Befriended(JsonObject sender, JsonNode requestId, JsonNode userId)
	{
		if (sender == null) return;
		JsonArray requests = Rows(sender, "user_friend_request");
		JsonObject sent = requests.OfType<JsonObject>().FirstOrDefault(x => Id(x["id"]) == Id(requestId));
		if (sent != null) requests[requests.IndexOf(sent)] = new JsonObject { ["id"] = Id(requestId), ["deleted"] = true }; // a closed row, sent once (All)
		JsonObject friend = Other(userId, "user_friend");
		friend["id"] = NextId();
		Rows(sender, "user_friend").Add(friend);
	}

	// The other half of a removed friend, seen at its next sync: that user's friend row of this user is closed.
	static void Unfriended(JsonObject friend, JsonNode userId)
	{
		if (!(friend?["tables"]?["user_friend"] is JsonArray rows)) return;
		foreach (JsonObject row in rows.OfType<JsonObject>().Where(x => x["user_id"]?.ToString() == userId?.ToString()).ToList()) rows[rows.IndexOf(row)] = new JsonObject { ["id"] = Id(row["id"]), ["deleted"] = true }; // a closed row, sent once (All)
	}

	// Other users whose id (or name) is the one searched for, every other user for an empty one (the client's suggested users);
	// the user's own id: Error_Search_User_Self, no one: Error_User_Not_Exist (UI_IdSearch shows "no search" for both).
	static JsonObject SearchUser(Req r)
	{
		string target = r.Data["target_value"]?.ToString() ?? "";
		if (target == User(r)["user_id"]?.ToString()) throw new Fail(Error_Search_User_Self);
		JsonNode[] found = OtherUsers().Where(u => u != User(r) && (target == "" || u["user_id"]?.ToString() == target || u["name"]?.ToString() == target)).Select(u => (JsonNode)Other(u["user_id"], "other_user")).ToArray();
		if (found.Length == 0) throw new Fail(Error_User_Not_Exist);
		return new JsonObject { ["other_users"] = new JsonArray(found) };
	}

	// A request goes once between two users, while both have room (limited_friend_count, where the user's state sets one).
	static void Requestable(Req r, JsonNode userId)
	{
		JsonObject open = Rows(r, "user_friend_request").OfType<JsonObject>().FirstOrDefault(x => x["user_id"]?.ToString() == userId?.ToString());
		if (open != null) throw new Fail(Bool(open["is_receive"]) ? Error_Friend_Request_Already_Received : Error_Friend_Request_Already_Send);
		if (FriendsFull(r.Rec)) throw new Fail(Error_Friend_Count_Limit);
		if (FriendsFull(Record(userId))) throw new Fail(Error_Receiver_Friend_Count_Limit);
	}

	static bool FriendsFull(JsonObject rec)
	{
		JsonNode limit = rec?["user"]?["limited_friend_count"];
		return limit != null && ((rec["tables"]?["user_friend"] as JsonArray)?.Count ?? 0) >= Id(limit);
	}

	static JsonObject Record(JsonNode userId) { return (JsonObject)Users.Select(p => p.Value).FirstOrDefault(u => u["user"]["user_id"]?.ToString() == userId?.ToString()); }

	static JsonObject SellMaterial(Req r)
	{
		foreach (JsonNode sold in r.Data["sell_materials"] as JsonArray ?? new JsonArray()) {
			JsonObject row = Find(r, "user_item", sold["id"]);
			if (row == null) continue;
			row["count"] = Id(row["count"]) - Id(sold["count"]);
			Give(r, 1, null, Id(row["price"]) * Id(sold["count"])); // the row's price a unit, in gil
			if (Id(row["count"]) > 0) Touch(r, "user_item", row); else Delete(r, "user_item", sold["id"]);
		}
		return Result(r);
	}

	// A mission's result: the user's level and experience before it (the user row's level, exp, next_exp); a mission of the user's rows (mission_id) gives its gil,
	// its experience (no level up: no rules) and its clear rewards (reward_items' clear_reward), which the reply lists as mission_reward; no score or rank.
	static JsonObject EndMission(Req r)
	{
		Tutorial(r, MenuMissionChapter11Start, TutorialEnd);
		long level = Id(User(r)["level"]), exp = Id(User(r)["exp"]), next = Id(User(r)["next_exp"]);
		JsonObject mission = Mission(r, r.Data["mission_id"]);
		var rewards = new JsonArray();
		foreach (JsonNode reward in (mission?["reward_items"]?["clear_reward"] as JsonArray ?? new JsonArray()).SelectMany(p => p as JsonArray ?? new JsonArray()).ToList()) {
			rewards.Add(new JsonObject { ["item_id"] = reward["item_id"]?.ToString(), ["item_type"] = Id(reward["type"]), ["count"] = Id(reward["count"]), ["rarity"] = Id(reward["rarity"]), ["icon_background"] = Id(reward["icon_background"]),
				["name"] = reward["name"]?.ToString() ?? "", ["level"] = reward["level"] == null ? 1 : Id(reward["level"]), ["composition_count"] = Id(reward["composition_count"]), ["use_type"] = Id(reward["item_use_type"]), ["reward_type"] = 1 }); // GameEnum.RewardType 1: Normal
			Give(r, Id(reward["type"]), reward["item_id"], Id(reward["count"]), reward);
		}
		if (mission != null) { Give(r, 1, null, Id(mission["gil"])); User(r)["exp"] = exp + Id(mission["experience"]); }
		JsonObject result = With(Touched(r), "mission_reward", rewards);
		if (r.Data["user_raid_id"] != null) RaidDamage(r);
		foreach (string key in new[] { "add_materia_experience", "score", "max_score", "clear_rank" }) result[key] = 0;
		result["add_gil"] = Id(mission?["gil"]);
		result["add_experience"] = Id(mission?["experience"]);
		result["is_level_up"] = false;
		result["pre_level"] = level;
		result["pre_experience"] = exp;
		result["pre_next_experience"] = next;
		result["evaluation_parameter"] = new JsonArray();
		result["materia_growth_parameter"] = new JsonArray();
		return result;
	}

	// A roulette's rewards taken: the game's rules (the stored rows the request names); the prologue's (a forced tutorial before MenuMissionChapter11Start) leads the tutorial on to the first chapter's mission,
	// and the prologue over, the user is created (LoginResponse.UserState.Created: the title's login goes to the menu, where the forced tutorial goes on).
	static JsonObject AddReward(Req r)
	{
		Tutorial(r, 0, MenuMissionChapter11Start);
		User(r)["user_state"] = 4;
		return Touched(r);
	}

	// A forced tutorial's progress (the user's tutorial.force_progress) moves on as the client's requests tell: from `from` or later to `to`, at End no longer forced
	// (the prologue's rewards lead to the first chapter's mission, whose end, in the reply the client reads it from, ends the tutorial).
	static void Tutorial(Req r, long from, long to)
	{
		JsonObject tutorial = User(r)["tutorial"] as JsonObject;
		if (tutorial == null || !Bool(tutorial["is_force"]) || Id(tutorial["force_progress"]) < from || Id(tutorial["force_progress"]) >= to) return;
		tutorial["force_progress"] = to;
		tutorial["is_force"] = to != TutorialEnd;
	}

	// The raid history's End tab: the user's row of the ended raid (end_user_raid; none: Error_Raid_Not_Exist) has its reward taken (reward_state 2,
	// GameEnum.RaidBossRewardState Received); the reply is a mission's end with no mission (no rewards: no master data) and that row.
	static JsonObject AddRaidReward(Req r)
	{
		JsonObject row = Rows(r, "end_user_raid").OfType<JsonObject>().FirstOrDefault(x => Id(x["user_raid_id"]) == Id(r.Data["user_raid_id"])) ?? throw new Fail(Error_Raid_Not_Exist);
		row["reward_state"] = 2;
		Touch(r, "end_user_raid", row);
		return EndMission(new Req { Body = r.Body, Data = new JsonObject(), Rec = r.Rec, Tables = r.Tables });
	}

	// The raid a request names (user_raid_id): the user's own running raid, else one in the user's rescue list; none: Error_Raid_Not_Exist.
	static JsonObject Raid(Req r)
	{
		return Rows(r, "running_user_raid").Concat(Rows(r, "rescue_user_raid")).OfType<JsonObject>().FirstOrDefault(x => Id(x["user_raid_id"]) == Id(r.Data["user_raid_id"])) ?? throw new Fail(Error_Raid_Not_Exist);
	}

	// Every user's row of that raid (the finder's running raid, the others' rescue rows).
	static IEnumerable<JsonObject> RaidRows(JsonNode userRaidId)
	{
		return Users.Select(p => (JsonObject)p.Value["tables"]).SelectMany(t => new[] { t["running_user_raid"], t["rescue_user_raid"] }).OfType<JsonArray>().SelectMany(a => a.OfType<JsonObject>()).Where(x => Id(x["user_raid_id"]) == Id(userRaidId));
	}

	// A raid battle's end: the boss damage the client reports comes off the raid's hit points (not below 0) in every user's row of it; the user's row goes in the reply, and is returned.
	static JsonObject RaidDamage(Req r)
	{
		JsonObject mine = Raid(r);
		foreach (JsonObject row in RaidRows(r.Data["user_raid_id"]).ToList()) row["now_hp"] = Math.Max(0, Id(row["now_hp"]) - Id(r.Data["boss_damage"])).ToString();
		Touch(r, Rows(r, "running_user_raid").Contains(mine) ? "running_user_raid" : "rescue_user_raid", mine);
		return mine;
	}

	// A rescue request for the user's running raid: the raid is marked requested, and each other user's rescue list (rescue_user_raid) holds it from then on (seen at
	// that user's next sync); no push ids to send to (send_rescue empty).
	static JsonObject SendRescue(Req r)
	{
		JsonObject raid = Rows(r, "running_user_raid").OfType<JsonObject>().FirstOrDefault(x => Id(x["user_raid_id"]) == Id(r.Data["user_raid_id"])) ?? throw new Fail(Error_Raid_Not_Exist);
		raid["is_rescue_request"] = 1;
		Touch(r, "running_user_raid", raid);
		foreach (JsonObject other in Users.Where(p => p.Value != r.Rec).Select(p => (JsonObject)p.Value)) {
			JsonArray list = Rows(other, "rescue_user_raid");
			if (list.OfType<JsonObject>().Any(x => Id(x["user_raid_id"]) == Id(raid["user_raid_id"]))) continue;
			var shared = (JsonObject)Copy(raid);
			shared.Remove("is_rescue_request");
			list.Add(shared);
		}
		return With(With(With(Result(r), "send_rescue_title", ""), "send_rescue_message", ""), "send_rescue", new JsonArray());
	}

	// The purchase of the user's shop row the request names: the row's gems (count + extra_count) are added to the user's crystal.
	static JsonObject FinishBridge(Req r)
	{
		JsonObject shop = Find(r, "shop", r.Data["shop_id"]) ?? new JsonObject();
		long gems = Id(shop["count"]) + Id(shop["extra_count"]);
		User(r)["crystal"] = Id(User(r)["crystal"]) + gems;
		JsonObject result = With(With(Touched(r), "count", gems), "price", Id(shop["price"]));
		result["product_id"] = (shop["product_key"] ?? shop["product_id"])?.ToString() ?? "";
		result["name"] = shop["name"]?.ToString() ?? "";
		foreach (string key in new[] { "is_first_charge", "is_created_gem", "is_gem", "is_used" }) result[key] = false;
		return result;
	}

	// The user's gem_exchange row the request names, for its price (its sale price inside one of its sale windows at the shop entry time the client sends):
	// the row's item, count times, goes to the user (a new row takes its item_name, asset_name, rarity, icon_background); too few gems: Error_Crystal_Not_Enough.
	static JsonObject GemExchangeItem(Req r)
	{
		JsonObject row = Find(r, "gem_exchange", r.Data["id"]) ?? throw new Fail(Error_Invalid_Params);
		DateTime at = DateTime.ParseExact(r.Data["shop_entry_time"]?.ToString() ?? "", "yyyy/MM/dd HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture);
		bool sale = (row["sale_date"] as JsonArray ?? new JsonArray()).Any(w => DateTime.Parse(w["sale_start_date"].ToString()) <= at && at <= DateTime.Parse(w["sale_end_date"].ToString()));
		long price = Id(row[sale ? "sale_price" : "price"]);
		Pay(r, "crystal", price, Error_Crystal_Not_Enough);
		Give(r, Id(row["item_type"]), row["master_id"], Id(row["count"]), new JsonObject { ["name"] = Copy(row["item_name"]), ["asset_bundle_name"] = Copy(row["asset_name"]), ["rarity"] = Copy(row["rarity"]), ["icon_background"] = Copy(row["icon_background"]) });
		return Result(r);
	}

	// The user's roulette row the request names: paid with one of the user's tickets (user_item with the row's ticket_id) or the row's gems (too few: Error_Crystal_Not_Enough);
	// its pockets (roulette_pocket: item_id, type, count, rarity, name, level, composition_count, pocket) are the wheel, one pocket number is hit at random and its items go to the user.
	static JsonObject DrawRoulette(Req r)
	{
		JsonObject row = Find(r, "roulette", r.Data["roulette_id"]) ?? throw new Fail(Error_Invalid_Params);
		if (Bool(r.Data["is_use_ticket"])) UseTicket(r, row["ticket_id"], Error_Invalid_Params);
		else Pay(r, "crystal", Id(row["gem"]), Error_Crystal_Not_Enough);
		JsonArray pockets = row["roulette_pocket"] as JsonArray ?? new JsonArray();
		long[] numbers = pockets.Select(p => Id(p["pocket"])).Distinct().ToArray();
		long hit = numbers.Length == 0 ? 0 : numbers[new Random().Next(numbers.Length)];
		foreach (JsonNode p in pockets.Where(p => Id(p["pocket"]) == hit)) Give(r, Id(p["type"]), p["item_id"], Id(p["count"]), p);
		return With(With(With(With(Result(r), "roulette_pocket", Copy(pockets)), "hit_pocket", hit), "is_rare", 0), "hit_roulette_name", "");
	}

	// Each of the user's gifts the request names that is unreceived and within its limited_time is received: marked received (the client lists it
	// among the received gifts) and its item given; received_count is how many were.
	static JsonObject ReceiveGift(Req r)
	{
		long received = 0;
		foreach (JsonNode id in r.Data["gift_ids"] as JsonArray ?? new JsonArray()) {
			JsonObject gift = Find(r, "user_gift", id);
			if (gift == null || Bool(gift["received"]) || DateTime.Parse(gift["limited_time"].ToString()) < DateTime.Now) continue;
			gift["received"] = 1;
			Touch(r, "user_gift", gift);
			Give(r, Id(gift["item_type"]), gift["item_id"], Id(gift["count"]), gift);
			received++;
		}
		return With(Result(r), "received_count", received);
	}

	// An item of a kind as GameEnum.Item numbers them (1 gil, 2 crystal, 4 materia, 5 bike, 6 weapon, 7 consume, 9 material, 11 achievement point) added to the user;
	// materials and consumables count up in user_item by item_id, equipment comes as new rows of that kind. Other kinds the stand-in doesn't keep.
	// A new row takes the fields of the entry that gives it (a gift's row, a decompose_material entry, a reward or roulette pocket: its name, rarity, ...).
	static void Give(Req r, long type, JsonNode masterId, long count, JsonNode entry = null)
	{
		string field = type == 1 ? "gil" : type == 2 ? "crystal" : type == 11 ? "ap" : null, kind = type == 4 ? "materia" : type == 5 ? "bike" : type == 6 ? "weapon" : null;
		var fields = new JsonObject { ["creatable_equipment_material_name"] = 0, ["creatable_equipment_name"] = 0 };
		foreach (var f in entry as JsonObject ?? new JsonObject()) fields[f.Key] = Copy(f.Value);
		if (field != null) User(r)[field] = Id(User(r)[field]) + count;
		for (int i = 0; kind != null && i < count; i++) Add(r, "user_" + kind, Blank("user_" + kind, With(fields, kind + "_id", Copy(masterId))));
		if (type == 7 || type == 9) {
			JsonObject item = Item(r, masterId);
			if (item == null) Add(r, "user_item", Blank("user_item", With(With(fields, "item_id", masterId?.ToString()), "count", count)));
			else { item["count"] = Id(item["count"]) + count; Touch(r, "user_item", item); }
		}
		Achieve(r);
	}

	// What the user pays from its row's field (gil, crystal); too little: the refusal the client checks.
	static void Pay(Req r, string field, long amount, int refusal)
	{
		if (Id(User(r)[field]) < amount) throw new Fail(refusal);
		User(r)[field] = Id(User(r)[field]) - amount;
	}

	// The user's user_item row of that item.
	static JsonObject Item(Req r, JsonNode itemId) { return Rows(r, "user_item").OfType<JsonObject>().FirstOrDefault(x => x["item_id"]?.ToString() == itemId?.ToString()); }

	// One of the user's tickets of that item used; none: the refusal the client checks.
	static JsonObject UseTicket(Req r, JsonNode itemId, int refusal)
	{
		JsonObject ticket = Item(r, itemId);
		if (ticket == null || Id(ticket["count"]) < 1) throw new Fail(refusal);
		ticket["count"] = Id(ticket["count"]) - 1;
		Touch(r, "user_item", ticket);
		return ticket;
	}

	// The user's achievements (rows of user_achievement) measured from the user's state where it holds the count (GameEnum.AchievementType GetGil: the user's gil);
	// one whose count reaches its condition_count is clear. Rows that change go into the reply.
	static void Achieve(Req r)
	{
		foreach (JsonObject a in Rows(r, "user_achievement").OfType<JsonObject>()) {
			long count = Id(a["type"]) == 27 ? Id(User(r)["gil"]) : Id(a["current_count"]);
			bool clear = count >= Id(a["condition_count"]);
			if (count == Id(a["current_count"]) && clear == Bool(a["is_clear"])) continue;
			a["current_count"] = count.ToString();
			a["is_clear"] = clear ? 1 : 0;
			Touch(r, "user_achievement", a);
		}
	}

	// Cleared achievements not yet received: each is marked received and its points (ap) and gems go to the user; the reply counts them and the points.
	static JsonObject ReceiveAchievements(Req r, JsonObject[] rows)
	{
		if (rows.Length == 0) throw new Fail(Error_Achievement_Not_Exist);
		foreach (JsonObject a in rows) {
			if (!Bool(a["is_clear"])) throw new Fail(Error_Achievement_Not_Yet_Achieved);
			if (Bool(a["is_receipt"])) throw new Fail(Error_Achievement_Arleady_Receipt);
		}
		foreach (JsonObject a in rows) {
			a["is_receipt"] = 1;
			Touch(r, "user_achievement", a);
			User(r)["ap"] = Id(User(r)["ap"]) + Id(a["point"]);
			User(r)["crystal"] = Id(User(r)["crystal"]) + Id(a["gem"]);
		}
		return With(With(Result(r), "ap", rows.Sum(a => Id(a["point"]))), "count", rows.Length);
	}

	// The ranking event running now (an "event" row with is_ranking between its start_date and end_date), as the user stands in it: the state by its
	// first_half_end_date and second_half_end_date (GameEnum.RankingEventState; past the second, the ranking has ended and its result is announced, once a user:
	// the record's ranking_result_seen),
	// the user's rank among all users by their ranking points (Ranked) and points, the event's bonus time (none).
	static JsonObject RankingEventInfo(Req r)
	{
		JsonObject ev = Rows(r, "event").OfType<JsonObject>().FirstOrDefault(e => Bool(e["is_ranking"]) && DateTime.Parse(e["start_date"].ToString()) <= DateTime.Now && DateTime.Now <= DateTime.Parse(e["end_date"].ToString()));
		if (ev == null) return null;
		bool firstHalf = ev["first_half_end_date"] == null || DateTime.Now <= DateTime.Parse(ev["first_half_end_date"].ToString());
		bool ended = ev["second_half_end_date"] != null && DateTime.Now > DateTime.Parse(ev["second_half_end_date"].ToString());
		if (!(r.Rec["ranking_result_seen"] is JsonArray seen)) r.Rec["ranking_result_seen"] = seen = new JsonArray();
		bool announce = ended && !seen.Any(e => e.ToString() == ev["event_id"]?.ToString());
		if (announce) seen.Add(ev["event_id"]?.ToString());
		return new JsonObject { ["ranking_event_state"] = ended ? 2 : firstHalf ? 0 : 1, ["total_ranking_start_rank"] = new JsonArray(), ["daily_ranking_start_rank"] = new JsonArray(), ["first_half_ranking_start_rank"] = new JsonArray(),
			["my_ranking"] = Ranked().FindIndex(u => Id(u["id"]) == Id(User(r)["id"])) + 1, ["my_point"] = Id(User(r)["ranking_point"]), ["my_group"] = 0, ["is_result_announcement"] = announce,
			["bonus_time_start_date"] = Copy(ev["start_date"]), ["bonus_time"] = 0 };
	}

	// All users by their ranking points (the user row's ranking_point, as the state holds it), most first; the ranking sends them as each row's score.
	static JsonObject Ranking(Req r)
	{
		List<JsonObject> users = Ranked();
		int start = Math.Max(0, (int)Id(r.Data["start_rank"]) - 1);
		return new JsonObject {
			["ranking"] = new JsonArray(users.Skip(start).Select((u, i) => { var c = (JsonObject)Copy(u); c["rank"] = start + i + 1; c["total_score"] = Id(u["ranking_point"]); c["asset_bundle_name"] = ""; return (JsonNode)c; }).ToArray()),
			["my_ranking_index"] = users.FindIndex(u => Id(u["id"]) == Id(User(r)["id"])),
		};
	}

	static List<JsonObject> Ranked() { return OtherUsers().OrderByDescending(u => Id(u["ranking_point"])).ToList(); }

	static IEnumerable<JsonObject> OtherUsers() { return Users.Select(p => (JsonObject)p.Value["user"]); }

	// user_bike_id -> the user_bike row, user_materia_ids -> user_materia rows, ...
	// The reply also carries each named row under the model's name (user_weapon -> "weapon"), the fever state and quality 0 (no great success).
	static JsonObject Touched(Req r)
	{
		JsonObject result = With(With(Result(r), "fever_info", Fever(r)), "quality", 0);
		foreach (var pair in r.Data) {
			string key = pair.Key;
			string table = key.EndsWith("_ids") ? key.Substring(0, key.Length - 4) : key.EndsWith("_id") ? key.Substring(0, key.Length - 3) : null;
			if (table == null || !(r.Rec["tables"][table] is JsonArray)) continue;
			foreach (JsonNode id in pair.Value as JsonArray ?? new JsonArray(Copy(pair.Value))) {
				JsonObject row = Find(r, table, id);
				if (row == null) continue;
				Touch(r, table, row);
				if (table.StartsWith("user_")) result[table.Substring(5)] = Copy(row);
			}
		}
		return result;
	}

	static JsonObject All(Req r)
	{
		Achieve(r);
		JsonObject all = new JsonObject { ["user"] = Copy(r.Rec["user"]), ["tables"] = Copy(r.Rec["tables"]) };
		// a row another user's action closed ("deleted", Befriended) reaches the client once
		foreach (JsonArray rows in ((JsonObject)r.Rec["tables"]).Select(t => t.Value).OfType<JsonArray>()) foreach (JsonNode row in rows.Where(x => x is JsonObject o && Bool(o["deleted"])).ToList()) rows.Remove(row);
		return all;
	}

	static JsonObject Result(Req r) { return new JsonObject { ["user"] = Copy(r.Rec["user"]), ["tables"] = Copy(r.Tables) }; }

	static JsonObject With(JsonObject result, string key, JsonNode value) { result[key] = value; return result; }

	static JsonObject User(Req r) { return (JsonObject)r.Rec["user"]; }

	// start_mission: the mission row's clear_condition (a raid battle: the raid's mission, and the raid boss's hit points as its row holds them), the limit breaks of the user's first weapon row (else the first, "0101"; gv.LimitBreak reads the name as a number
	// whose last four digits are the name key, so a leading 1 keeps the key's zeros),
	// and damage_coefficient in percent equal to the client's own defaults in cBattleParam.setupDamageCoefficient (1.0, 2.0, 0.5, 0.0, -0.5, 1.0, 1.0, 1.25, 1.5, 0.3, 1.1, 1.05, 0.85, 1.3).
	static JsonObject StartMission(Req r)
	{
		JsonObject raid = r.Data["user_raid_id"] == null ? null : Raid(r); // a raid battle names the raid, whose mission it is
		JsonNode missionId = raid?["mission_id"] ?? r.Data["mission_id"];
		JsonObject mission = Mission(r, missionId);
		JsonObject weapon = Rows(r, "user_weapon").OfType<JsonObject>().FirstOrDefault();
		JsonObject limitBreak = new JsonObject {
			["limit_break_normal"] = new JsonObject { ["name"] = Id("1" + (weapon?["limit_break_name"]?.ToString() ?? "0101")), ["limit_break_level_1"] = Id(weapon?["limit_break_level_1"]) },
			["limit_break_boss"] = new JsonObject { ["name"] = Id("1" + (weapon?["limit_break_boss_name"]?.ToString() ?? "0101")), ["limit_break_level_1"] = Id(weapon?["limit_break_boss_level_1"]) } };
		JsonObject damage = new JsonObject();
		string[] keys = { "element_normal", "element_weak", "element_resist", "element_invalid", "element_absorb", "anti_enemy_category_element_magnification", "speed_bonus_low", "speed_bonus_medium", "speed_bonus_high", "wall_attack", "quick_time_event_perfect", "quick_time_event_good", "quick_time_event_guard", "attack_count_bonus" };
		string[] percents = { "100", "200", "50", "0", "-50", "100", "100", "125", "150", "30", "110", "105", "85", "130" };
		for (int i = 0; i < keys.Length; i++) damage[keys[i]] = percents[i];
		JsonObject result = With(With(With(Touched(r), "clear_condition", Copy(mission?["clear_condition"]) ?? new JsonArray()), "limit_break", limitBreak), "damage_coefficient", damage);
		if (raid != null) result["raid_boss_now_hp"] = Id(raid["now_hp"]); // the raid boss as the raid's row leaves it
		return result;
	}

	// The state's own row (seeded in FILE) in its list of that name whose key holds that id, or null: a mission ("mission", "id"), a material's equipment ("material_equipment", "item_id").
	static JsonObject StateRow(string list, string key, long id) { return (state[list] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(x => Id(x[key]) == id); }

	// A material's equipment: the four lists of the state's own row of the material (state "material_equipment", seeded in FILE), else empty;
	// an unlock row, and the weapon of a weapon_info (the bike of a bike_info), get every column of their table (the user's rows').
	static JsonObject MaterialEquipmentInfo(Req r)
	{
		JsonObject d = Touched(r), row = StateRow("material_equipment", "item_id", Id(r.Data["item_id"]));
		foreach (string k in new[] { "unlock_weapon", "unlock_bike", "weapon_info", "bike_info" }) {
			string kind = k.EndsWith("_info") ? k.Remove(k.Length - 5) : null; // weapon_info -> weapon
			d[k] = new JsonArray((row?[k] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(x => kind != null ? With((JsonObject)Copy(x), kind, Blank("user_" + kind, x[kind] as JsonObject ?? new JsonObject())) : Blank(k, x)).ToArray());
		}
		return d;
	}

	// The user's mission row of that id (the user's missions are kept by chapter, mission_progress); none named: null.
	static JsonObject Mission(Req r, JsonNode id) { return id == null ? null : Rows(r, "mission_progress").SelectMany(p => p["mission"].AsArray()).OfType<JsonObject>().FirstOrDefault(x => Id(x["id"]) == Id(id)); }

	static JsonObject Set(Req r, params string[] keys)
	{
		foreach (string key in keys) User(r)[key] = Copy(r.Data[key]);
		return Result(r);
	}

	// The user's field under the name gv.User reads, from the request's field.
	static JsonObject SetAs(Req r, string userKey, string dataKey)
	{
		User(r)[userKey] = Copy(r.Data[dataKey]);
		return Result(r);
	}

	static JsonArray Rows(Req r, string table) { return Rows(r.Rec, table); }

	// A user's rows of the table (its record's, this user's or another's), an empty table made where the record has none.
	static JsonArray Rows(JsonObject rec, string table)
	{
		var tables = (JsonObject)rec["tables"];
		if (!(tables[table] is JsonArray)) tables[table] = new JsonArray();
		return (JsonArray)tables[table];
	}

	static JsonObject Find(Req r, string table, JsonNode id) { return Rows(r, table).OfType<JsonObject>().FirstOrDefault(x => Id(x["id"]) == Id(id)); }

	static JsonArray Listed(Req r, string table, JsonNode id) { JsonObject row = Find(r, table, id); return row == null ? new JsonArray() : new JsonArray(Copy(row)); }

	static void Touch(Req r, string table, JsonObject row)
	{
		if (!(r.Tables[table] is JsonArray)) r.Tables[table] = new JsonArray();
		((JsonArray)r.Tables[table]).Add(Copy(row));
	}

	static JsonObject Add(Req r, string table, JsonObject row)
	{
		row["id"] = NextId();
		Rows(r, table).Add(row);
		Touch(r, table, row);
		return row;
	}

	// The user's row of the table with that id; a row the state lacks is made blank under that id.
	static JsonNode Named(Req r, string table, JsonNode id)
	{
		JsonObject row = Find(r, table, id);
		if (row == null) { row = Blank(table, new JsonObject { ["id"] = Id(id), ["user_id"] = Copy(User(r)["user_id"]) }); Rows(r, table).Add(row); }
		Touch(r, table, row);
		return Copy(row);
	}

	// The weapon's materia slots (equipped_materia_id_1..4, "0" an empty one, as the client reads them) hold the list's materia by slot_number;
	// each materia row says whether it is equipped (is_equipped); each slot's icon (materia_asset_bundle_name_N) is its materia's asset_bundle_name, "" when empty.
	static JsonObject EquipMateria(Req r)
	{
		JsonObject weapon = Find(r, "user_weapon", r.Data["weapon_id"]) ?? throw new Fail(Error_Invalid_Params);
		var list = (r.Data["equip_materia_list"] as JsonArray ?? new JsonArray()).ToDictionary(m => Id(m["slot_number"]), m => m["materia_id"].ToString());
		for (int slot = 1; slot <= 4; slot++) {
			foreach (string id in new[] { weapon["equipped_materia_id_" + slot]?.ToString(), list.GetValueOrDefault(slot) }) {
				JsonObject materia = id == null ? null : Find(r, "user_materia", id);
				if (materia != null) { materia["is_equipped"] = list.ContainsValue(id) ? 1 : 0; Touch(r, "user_materia", materia); }
			}
			weapon["equipped_materia_id_" + slot] = list.GetValueOrDefault(slot, "0");
			weapon["materia_asset_bundle_name_" + slot] = list.ContainsKey(slot) ? Find(r, "user_materia", list[slot])?["asset_bundle_name"]?.ToString() ?? "" : "";
		}
		Touch(r, "user_weapon", weapon);
		return Result(r);
	}

	// Weapons, bikes and materia keep the favourite / lock in "protected" (0/1), as the client's models read it.
	static JsonObject Toggle(Req r, string table, string idKey)
	{
		JsonObject row = Find(r, table, r.Data[idKey]);
		if (row != null) { row["protected"] = Id(row["protected"]) == 1 ? 0 : 1; Touch(r, table, row); }
		return Result(r);
	}

	// Deletes one id or a list of ids; the reply row carries "deleted", as the game's committers read it.
	static JsonObject Delete(Req r, string table, JsonNode ids)
	{
		foreach (JsonNode id in ids as JsonArray ?? new JsonArray(Copy(ids))) {
			JsonObject row = Find(r, table, id);
			if (row != null) Rows(r, table).Remove(row);
			Touch(r, table, new JsonObject { ["id"] = Id(id), ["deleted"] = true });
		}
		return Result(r);
	}


	// The columns of the rows the server makes (as the client's models read them); {n} repeats 1..n.
	static readonly Dictionary<string, string> Columns = new Dictionary<string, string> {
		{ "user_bike", "id bike_id sort name rarity level hit_point handling acceleration defence skill_name skill_description skill_type skill_value is_new protected enable_strengthen asset_bundle_name limit_level over_limit_level strengthen_limit over_limit_cost composition_count limit_point mako_composition_count mako_composition_limit_count mako_composition_frame_count mako_composition_limit_frame_count mako_composition_param anti_enemy_info anti_enemy_description anti_enemy_target anti_enemy_id_start_date anti_enemy_id_end_date decompose_material defence_element_{10} speed_limit_rate_{4} mako_element_compatibility_{10}" },
		{ "user_weapon", "id weapon_id sort name description rarity level limit_level over_limit_level over_limit_cost strengthen_limit composition_count attack_power attacking_count attacking_speed limit_break_name limit_break_level_1 limit_break_boss_name limit_break_boss_level_1 equipped_materia_id_{4} materia_performance_{4} materia_asset_bundle_name_{4} materia_release_{4} relesable_materia_num is_join_1 is_join_3 anti_enemy_description anti_enemy_target anti_enemy_id_start_date anti_enemy_id_end_date is_new protected enable_strengthen asset_bundle_name limit_point mako_composition_count mako_composition_limit_count mako_composition_frame_count mako_composition_limit_frame_count mako_composition_param anti_enemy_info decompose_material attack_element_{10} weapon_skill_id_{3} weapon_skill_description_{3} weapon_skill_type_{3} weapon_skill_base_skill_value_{3} weapon_skill_add_skill_value_{3} weapon_skill_value_{3} weapon_skill_release_level_{3} mako_element_compatibility_{10} materia_release_level_{4} materia_release_over_limit_{4}" },
		{ "user_friend", "id user_id name level introduction creation_date protected icon" },
		{ "user_friend_request", "id is_receive introduction user_id name level icon" },
		{ "other_user", "user_id name level introduction update_date icon" },
		{ "user_materia", "id user_id materia_id sort name experience next_experience level max_level rarity element attack_power effect_type effect_description recovery_time asset_bundle_name protected is_equipped is_new is_sell sell_price strengthen_add_exp strengthen_add_exp_same_element strengthen_cost is_evolve evolve_cost creation_date limit_point mako_compose_effect catalyst_id catalyst_rank probability duration value2 value3 is_impossible_plural_equip same_kind_materia_id_list attack_element_{10}" },
		{ "mission", "id mission_category chapter_id theme name description stamina clear_rank clear_count play_count asset_bundle_name demo_on_start gil experience materia_experience event_mission_id gimmick_nice_limit_point gimmick_cool_limit_point boss_attack_nice_limit_point boss_attack_cool_limit_point mission_limit_rate weak_element_limit_rate strong_element_limit_rate reward_items clear_condition first_rank_reward_creatable_material_name first_rank_reward_creatable_name first_rank_reward_creatable_rarity first_rank_reward_creatable_asset_bundle_name clear_reward_creatable_material_name clear_reward_creatable_name clear_reward_creatable_rarity clear_reward_creatable_asset_bundle_name item_bonus_creatable_material_name item_bonus_creatable_name item_bonus_creatable_rarity item_bonus_creatable_asset_bundle_name first_rank_reward_recommend_name first_rank_reward_recommend_type first_rank_reward_recommend_rarity first_rank_reward_recommend_icon_background first_rank_reward_recommend_asset_bundle_name first_rank_reward_recommend_count item_bonus_recommend_name item_bonus_recommend_type item_bonus_recommend_rarity item_bonus_recommend_icon_background item_bonus_recommend_asset_bundle_name item_bonus_recommend_count" },
		{ "unlock_weapon", "id name weapon_id sort level limit_level attack_power attacking_count attacking_speed rarity is_join_1 is_join_3 is_create create_cost materia_release_{4} relesable_materia_num unlock_materia_slot_num materia_performance_{4} asset_bundle_name anti_enemy_info anti_enemy_description anti_enemy_target anti_enemy_id_start_date anti_enemy_id_end_date limit_break_name limit_break_level_1 limit_break_boss_name limit_break_boss_level_1 mako_composition_limit_count mako_composition_limit_frame_count attack_element_{10} item_id_{6} create_material_count_{6} asset_bundle_name_{6} rarity_{6} icon_background_{6} weapon_skill_name_{3} weapon_skill_description_{3} weapon_skill_base_skill_value_{3} weapon_skill_add_skill_value_{3} weapon_skill_value_{3} weapon_skill_release_level_{3} mako_element_compatibility_{10} materia_release_level_{4} materia_release_over_limit_{4}" },
		{ "unlock_bike", "id name bike_id sort rarity level max_level quality hit_point handling acceleration defence skill_name skill_description skill_type skill_value is_create create_cost asset_bundle_name mako_composition_limit_count mako_composition_limit_frame_count anti_enemy_info anti_enemy_description anti_enemy_target anti_enemy_id_start_date anti_enemy_id_end_date defence_element_{10} mako_element_compatibility_{10} item_id_{6} create_material_count_{6} asset_bundle_name_{6} rarity_{6} icon_background_{6}" },
		{ "user_item", "id item_id name use_type material_type rarity icon_background price count is_new asset_bundle_name creatable_equipment_material_name creatable_equipment_name creatable_equipment_rarity creatable_equipment_asset_bundle_name creatable_equipment_unlock_id creatable_equipment_item_type creatable_equipment_possession_count mako_compose_effect need_count catalyst_id catalyst_rank effect_value" },
		{ "user_supporter", "id supporter_id name description rarity level experience next_experience skill_1 skill_2 asset_name_icon asset_name_2d sortie_time sortie_recovery_span talk_time talk_recovery_span talk_ap talk_count_until_level_up skills" },
	};
	static readonly string[] JsonColumns = { "mako_composition_param", "anti_enemy_info", "decompose_material", "icon", "same_kind_materia_id_list", "skills", "reward_items", "clear_condition" };

	// A row of the table with every column: the given fields, else a blank value of the column's kind.
	static JsonObject Blank(string table, JsonObject fields)
	{
		var row = new JsonObject();
		foreach (string col in Columns[table].Split(' ').SelectMany(c => c.EndsWith("}") ? Enumerable.Range(1, int.Parse(c.Substring(c.IndexOf('{') + 1).TrimEnd('}'))).Select(i => c.Substring(0, c.IndexOf('{')) + i) : new[] { c })) {
			if (fields[col] != null) row[col] = Copy(fields[col]);
			else if (JsonColumns.Contains(col)) row[col] = new JsonArray();
			// No anti-enemy period: the client's own default date (2000/1/1), which it shows as none.
			else if (col.StartsWith("anti_enemy_id_")) row[col] = "2000/1/1 0:0:0";
			else if (col.EndsWith("_date") || col == "sortie_time" || col == "talk_time") row[col] = Now();
			else if (col.EndsWith("_span")) row[col] = "00:00:00";
			else if (col == "level") row[col] = 1;
			// A material slot an unlock row doesn't name stays blank: the create screens skip an empty item id.
			else if (table.StartsWith("unlock_") && col.StartsWith("item_id_")) row[col] = "";
			// A limit break name key ends in its pattern and demo digits (cWeapon, cBattleParam read them): "0101" is the first of each.
			else if (col.StartsWith("limit_break_") && col.EndsWith("name")) row[col] = "0101";
			else row[col] = col.Contains("name") || col == "skill_description" || col == "anti_enemy_description" || col.Contains("target") || col == "introduction" ? "" : 0;
		}
		return row;
	}

	// A weapon or bike taken apart: the materials its row lists (decompose_material) go to the user's user_item rows; the reply lists each as given (the entry over the user's row).
	static JsonObject Decompose(Req r, string table, JsonNode id)
	{
		var given = new JsonArray();
		foreach (JsonNode m in Find(r, table, id)?["decompose_material"] as JsonArray ?? new JsonArray()) {
			Give(r, 9, m["item_id"], Id(m["count"]), m); // GameEnum.Item 9: Material
			var row = (JsonObject)Copy(Item(r, m["item_id"]));
			foreach (var f in (JsonObject)m) row[f.Key] = Copy(f.Value);
			given.Add(row);
		}
		return With(Delete(r, table, id), "user_item", given);
	}

	// A new bike/weapon row: the fields of the user's unlock row with that id when the state has one (its bike_id / weapon_id the new row's kind).
	static JsonObject Created(Req r, string table, string unlockTable, JsonNode unlockId)
	{
		var fields = (JsonObject)Copy(Find(r, unlockTable, unlockId)) ?? new JsonObject();
		fields.Remove("id");
		return Blank(table, fields);
	}

	// Another user as a row of the given table, from that user's record.
	static JsonObject Other(JsonNode userId, string table)
	{
		JsonObject user = OtherUsers().FirstOrDefault(u => u["user_id"]?.ToString() == userId?.ToString()) ?? new JsonObject { ["user_id"] = userId?.ToString() };
		var fields = (JsonObject)Copy(user);
		fields.Remove("id");
		fields["user_id"] = user["user_id"]?.ToString();
		if (table != "other_user") fields["icon"] = new JsonObject { ["id"] = "0", ["name"] = "", ["asset_bundle_name"] = "" };
		return Blank(table, fields);
	}

	// The request's other half: the requested user's row (same id, received), seen at its next sync.
	static void Received(JsonObject sent, JsonNode userId, JsonObject row)
	{
		JsonObject target = Record(userId);
		if (target == null) return;
		row["id"] = Id(sent["id"]);
		row["is_receive"] = true;
		Rows(target, "user_friend_request").Add(row);
	}

	static long NextId() { long id = Id(state["next_id"]) + 1; state["next_id"] = id; return id; }

	static long Id(JsonNode n) { long v; return n != null && long.TryParse(n.ToString(), out v) ? v : 0; }

	static bool Bool(JsonNode n) { return n != null && (n.ToString() == "true" || n.ToString() == "True" || n.ToString() == "1"); }

	static JsonNode Copy(JsonNode n) { return n?.DeepClone(); }
}
