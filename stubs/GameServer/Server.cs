// Stands in for the game's REST server and for the reward server that the game names by a fixed
// address: nothing is dialled. Each request is answered in-process, matched on the path after
// "/rest/", with a body computed from what it sends and from what the server keeps: one JSON file,
// server.json, in Server.Directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Server
	{
		/// <summary>
		/// The folder of the kept state; the host sets it from --server. Unset, it is
		/// Application.persistentDataPath.
		/// </summary>
		public static string Directory;

		/// <summary>The phone has no network: every request fails, as with an address that isn't reached.</summary>
		public static bool Offline;

		private const string TimeFormat = "yyyy/MM/dd HH:mm:ss";
		private const string DayFormat = "yyyy-MM-dd";
		private const int ChangeCodeDays = 7;
		private static readonly Random random = new Random();

		/// <summary>
		/// Answers one request: the body, or "" with error set ("404 Not Found" for a path the
		/// server does not serve, "400 Bad Request" for a request it cannot fulfil).
		/// </summary>
		public static string Answer(string url, IDictionary<string, string> form, out string error)
		{
			int at = url == null ? -1 : url.IndexOf("/rest/", StringComparison.Ordinal);
			if (at < 0 || Offline) {
				error = "Could not resolve host: no network";
				return string.Empty;
			}
			string path = url.Substring(at + "/rest/".Length).Split('?')[0];
			string folder = string.IsNullOrEmpty(Directory) ? UnityEngine.Application.persistentDataPath : Directory;
			string file = Path.Combine(folder, "server.json");
			var state = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
			var request = new Request(state, form);
			JsonObject body;
			switch (path) {
				case "user/updateUserStatus": body = UpdateUserStatus(request); break;
				case "user/loadUserStatusJewel12d": body = LoadUserStatus(request); break;
				case "user/updateCatStatus3": body = Keep(request, "cat_state"); break;
				case "friend/updateUserOuchiInfo": body = KeepHouse(request); break;
				case "history/insertUserLogin": body = InsertUserLogin(request); break;
				case "user/checkUtil": body = CheckUtil(request); break;
				case "battle/updateUserScore2": body = UpdateUserScore(request); break;
				case "battle/loadUserRank2": body = LoadUserRank(request); break;
				case "battle/loadRankingList": body = LoadStarRanking(request, false); break;
				case "battle/loadStarRankingList": body = LoadStarRanking(request, true); break;
				case "battle/loadNadeEsaRank": body = LoadStrokeRanking(request); break;
				case "friend/loadOuchiUserList": body = LoadHouseList(request); break;
				case "friend/loadUserOuchiInfo": body = LoadHouse(request); break;
				case "device/loadChangeCode": body = LoadChangeCode(request); break;
				case "device/executeDeviceChange": body = ExecuteDeviceChange(request); break;
				case "user/getFBInvitedFriendIdList": body = LoadCanInvite(request); break;
				case "user/insertUserFBInvitation": body = Invite(request); break;
				case "line/sendMessage": body = SendLineMessage(request); break;
				case "user/insertPostingStage": body = InsertPostingStage(request); break;
				case "user/losdPostingStageList": body = LoadPostingStageList(request); break;
				case "user/existUserStatus": body = new JsonObject { ["existUser"] = (bool?)request.User?["existUser"] ?? false, ["eof"] = true }; break;
				case "user/loadAdStatus": body = Settings(state, "adList"); break;
				case "user/loadIncentiveFlgResource": body = LoadIncentives(request); break;
				case "referrer/loadAdReferrerType": body = Settings(state, "referrerTypeList"); break;
				case "user/loadProductInfo": body = Settings(state, "productList", "othersList", "coinList"); break;
				case "user/get_appli_list": body = LoadPartnerApps(request); break;
				case "user/check_new_status": body = CheckPartnerApps(request); break;
				case "user/submit_reward_all": body = RewardAll(request); break;
				case "user/submit_reward": body = Reward(request); break;
				case "history/insertUserAction":
				case "history/insertUserAction_2":
				case "history/insertUserAction2_2":
				case "history/insertUserItems":
					body = Append(state, "logs", request, new JsonObject { ["path"] = path }); break;
				case "user/updatePostingStage": body = RatePostingStage(request); break;
				default:
					error = "404 Not Found";
					return string.Empty;
			}
			if (body == null) {
				error = "400 Bad Request";
				return string.Empty;
			}
			System.IO.Directory.CreateDirectory(folder);
			File.WriteAllText(file, state.ToJsonString());
			error = null;
			return body.ToJsonString();
		}

		private class Request
		{
			public readonly JsonObject state;
			public readonly IDictionary<string, string> form;

			public Request(JsonObject state, IDictionary<string, string> form)
			{
				this.state = state;
				this.form = form;
			}

			public string this[string name]
			{
				get {
					string value;
					return form.TryGetValue(name, out value) ? value : null;
				}
			}

			public int Int(string name)
			{
				int value;
				return int.TryParse(this[name], out value) ? value : 0;
			}

			public JsonObject Users
			{
				get {
					if (state["users"] == null) {
						state["users"] = new JsonObject();
					}
					return state["users"].AsObject();
				}
			}

			/// <summary>
			/// The record of the posting device, given a user id and a 9-digit invitation code on
			/// first use (the operator may have made it with settings only); null when no device_id
			/// was posted.
			/// </summary>
			public JsonObject User
			{
				get {
					string deviceId = this["device_id"];
					if (string.IsNullOrEmpty(deviceId)) {
						return null;
					}
					var user = Child(Users, deviceId);
					if (user["user_id"] == null) {
						int userId = (int?)state["nextUserId"] ?? 1;
						state["nextUserId"] = userId + 1;
						string code;
						do {
							code = random.Next(100000000, 1000000000).ToString();
						} while (Users.Any(u => (string)u.Value["resistered_id"] == code));
						user["user_id"] = userId;
						user["resistered_id"] = code;
					}
					return user;
				}
			}
		}

		private static JsonObject Child(JsonObject parent, string name)
		{
			if (parent[name] == null) {
				parent[name] = new JsonObject();
			}
			return parent[name].AsObject();
		}

		private static string Text(JsonNode node, string name)
		{
			return node == null || node[name] == null ? null : (string)node[name];
		}

		private static int Number(string text)
		{
			int value;
			return int.TryParse(text, out value) ? value : 0;
		}

		/// <summary>
		/// Lists that the operator sets in the state (the shop's products and feature switches, the ad
		/// settings, the install referrers that get the referrer's ad), each empty until set.
		/// </summary>
		private static JsonObject Settings(JsonObject state, params string[] names)
		{
			var body = new JsonObject();
			foreach (var name in names) {
				body[name] = state[name] == null ? new JsonArray() : state[name].DeepClone();
			}
			return body;
		}

		private static JsonObject Keep(Request request, string name)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			user[name] = request[name];
			return new JsonObject();
		}

		/// <summary>
		/// Adds the entry, with what the request posts, to the list of that name in parent (the log
		/// requests keep theirs in the state's "logs").
		/// </summary>
		private static JsonObject Append(JsonObject parent, string name, Request request, JsonObject entry)
		{
			foreach (var field in request.form) {
				entry[field.Key] = field.Value;
			}
			if (parent[name] == null) {
				parent[name] = new JsonArray();
			}
			parent[name].AsArray().Add(entry);
			return new JsonObject();
		}

		// ---------- the user's status ----------

		/// <summary>
		/// Keeps the status posted; answers the user's delete_flg and isSpAd, settings that the
		/// operator puts on the record (0 when absent). A posted delete_flg (the game's own, after it
		/// reloaded its data) replaces the kept one.
		/// </summary>
		private static JsonObject UpdateUserStatus(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			if (request["delete_flg"] != null) {
				user["delete_flg"] = request.Int("delete_flg");
			}
			bool first = user["status"] == null;
			var status = Child(user, "status");
			foreach (var field in request.form) {
				if (field.Key != "device_id" && field.Key != "delete_flg") {
					status[field.Key] = field.Value;
				}
			}
			user["updated"] = DateTime.Now.ToString(TimeFormat);
			var badges = user["scores"] == null ? null : user["scores"]["1"];
			return new JsonObject {
				["user_id"] = (int)user["user_id"],
				["deviceId"] = request["device_id"],
				["user_name"] = Text(status, "user_name") ?? string.Empty,
				["user_state09"] = badges == null ? 0 : (int)badges["score"],
				["resistered_id"] = (string)user["resistered_id"],
				["delete_flg"] = (int?)user["delete_flg"] ?? 0,
				["isFirst"] = first ? 1 : 0,
				["isSpAd"] = (int?)user["isSpAd"] ?? 0,
			};
		}

		private static JsonObject LoadUserStatus(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			var status = user["status"];
			if (status == null) {
				return new JsonObject { ["status"] = false, ["eof"] = true };
			}
			var body = new JsonObject {
				["status"] = true,
				["eof"] = true,
				["userAchieve"] = Text(status, "user_achieve"),
				["userEvent"] = Text(status, "user_event"),
				["userDifficult"] = Text(status, "user_difficult"),
				["userItems"] = Text(status, "user_items"),
			};
			// cat_state: cats joined by '&', each name_ and then nine numbers joined by '_'.
			var cats = new JsonArray();
			foreach (var cat in (Text(user, "cat_state") ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
				var parts = cat.Split('_');
				if (parts.Length < 10) {
					continue;
				}
				int n = parts.Length - 9;
				var entry = new JsonObject { ["name"] = string.Join("_", parts, 0, n) };
				for (int i = 0; i < 7; i++) {
					entry["st0" + (i + 1)] = Number(parts[n + i]);
				}
				entry["no"] = Number(parts[n + 7]);
				entry["useFlag"] = Number(parts[n + 8]);
				cats.Add(entry);
			}
			body["userCats"] = cats;
			// The furniture set in the house, from the house last posted: per category an array of use
			// flags plus one (-1 not owned, 1 the item in use) and, when it stands at a place, x, y and f 1.
			var house = user["house"];
			for (int i = 0; house != null && i < Furniture.GetLength(0); i++) {
				var parts = (Text(house, Furniture[i, 1]) ?? string.Empty).Split('_');
				int id = Number(parts[0]);
				if (id <= 0) {
					continue;
				}
				body[Furniture[i, 0] + "Array"] = new JsonArray(Enumerable.Range(1, id).Select(n => (JsonNode)(n == id ? 1 : -1)).ToArray());
				if (parts.Length > 2 && parts[1] != "-9999") {
					body[Furniture[i, 0] + "x"] = Number(parts[1]);
					body[Furniture[i, 0] + "y"] = Number(parts[2]);
					body[Furniture[i, 0] + "f"] = 1;
				}
			}
			return body;
		}

		/// <summary>
		/// The fields of the status load for each furniture category, and the name it is posted under in the house.
		/// </summary>
		private static readonly string[,] Furniture = {
			{ "h1", "house" }, { "b1", "bowl" }, { "t1", "trimmer" }, { "f1", "floor" }, { "fd1", "food" },
			{ "w1", "wall" }, { "wd1", "window" }, { "m1", "mat" }, { "d1", "dangle" },
		};

		/// <summary>
		/// The information dialogs that the operator sets in the state (incentive_list), those of the
		/// place asked for (disp_type: 0 title, 1 stage start, 2 stage result, 3 version check).
		/// </summary>
		private static JsonObject LoadIncentives(Request request)
		{
			var list = new JsonArray();
			foreach (var entry in request.state["incentive_list"] as JsonArray ?? new JsonArray()) {
				if ((int?)entry["dispType"] == request.Int("disp_type")) {
					list.Add(entry.DeepClone());
				}
			}
			return new JsonObject { ["incentive_list"] = list };
		}

		private static JsonObject CheckUtil(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			string today = DateTime.Today.ToString(DayFormat);
			var check = Child(user, "check");
			bool firstToday = Text(check, "day") != today;
			if (firstToday) {
				check["renzoku"] = Text(check, "day") == DateTime.Today.AddDays(-1).ToString(DayFormat) ? 1 : 0;
				check["day"] = today;
			}
			return new JsonObject {
				["bonus_flg"] = firstToday ? 1 : 0,
				["is_renzoku"] = (int)check["renzoku"],
				["eof"] = true,
			};
		}

		private static JsonObject InsertUserLogin(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			var day = Child(Child(user, "logins"), DateTime.Today.ToString(DayFormat));
			day["stroke"] = ((int?)day["stroke"] ?? 0) + request.Int("user_value01");
			day["eat"] = ((int?)day["eat"] ?? 0) + request.Int("user_value02");
			return new JsonObject();
		}

		// ---------- rankings ----------

		private static JsonObject UpdateUserScore(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			Child(user, "scores")[request["category_id"] ?? "0"] = new JsonObject {
				["score"] = request.Int("user_score"),
				["score2"] = request.Int("user_score2"),
				["time"] = DateTime.Now.ToString(TimeFormat),
			};
			return new JsonObject();
		}

		private class Entry
		{
			public string deviceId;
			public JsonObject user;
			public int point;
			public int point2;
			public string time;
		}

		/// <summary>
		/// The entries in order (point, then point2, highest first), with the caller's rank.
		/// </summary>
		private static JsonObject Ranking(Request request, IEnumerable<Entry> entries, bool pointTwoAsText)
		{
			var ordered = entries.OrderByDescending(e => e.point).ThenByDescending(e => e.point2).ThenBy(e => (int)e.user["user_id"]).ToList();
			var list = new JsonArray();
			var body = new JsonObject { ["rankList"] = list, ["selfRank"] = 0 };
			if (!pointTwoAsText) {
				body["selfScore"] = 0;
				body["selfScore2"] = 0;
			}
			for (int i = 0; i < ordered.Count; i++) {
				var status = ordered[i].user["status"];
				list.Add(new JsonObject {
					["rankNo"] = i + 1,
					["point"] = ordered[i].point,
					["point2"] = pointTwoAsText ? (JsonNode)ordered[i].point2.ToString() : ordered[i].point2,
					["userName"] = Text(status, "user_name") ?? string.Empty,
					["countryCode"] = Text(status, "country_code") ?? string.Empty,
					["insertTime"] = ordered[i].time ?? string.Empty,
				});
				if (ordered[i].deviceId == request["device_id"]) {
					body["selfRank"] = i + 1;
					if (!pointTwoAsText) {
						body["selfScore"] = ordered[i].point;
						body["selfScore2"] = ordered[i].point2;
					}
				}
			}
			return body;
		}

		private static JsonObject LoadUserRank(Request request)
		{
			string category = request["category_id"] ?? "0";
			return Ranking(request, request.Users
				.Where(u => u.Value["scores"] != null && u.Value["scores"][category] != null)
				.Select(u => new Entry {
					deviceId = u.Key,
					user = u.Value.AsObject(),
					point = (int)u.Value["scores"][category]["score"],
					point2 = (int)u.Value["scores"][category]["score2"],
					time = (string)u.Value["scores"][category]["time"],
				}), false);
		}

		/// <summary>
		/// Users by their stars (user_state04) and stages (user_state01); period 1 keeps those
		/// updated today, 2 those last updated yesterday.
		/// </summary>
		private static JsonObject LoadStarRanking(Request request, bool pointTwoAsText)
		{
			string day = null;
			if (request["period"] == "1") {
				day = DateTime.Today.ToString("yyyy/MM/dd");
			} else if (request["period"] == "2") {
				day = DateTime.Today.AddDays(-1).ToString("yyyy/MM/dd");
			}
			return Ranking(request, request.Users
				.Where(u => u.Value["status"] != null && (day == null || Text(u.Value, "updated").StartsWith(day)))
				.Select(u => new Entry {
					deviceId = u.Key,
					user = u.Value.AsObject(),
					point = Number(Text(u.Value["status"], "user_state04")),
					point2 = Number(Text(u.Value["status"], "user_state01")),
					time = Text(u.Value, "updated"),
				}), pointTwoAsText);
		}

		/// <summary>
		/// Users by the strokes (category 1) or meals (category 2) that their logins reported,
		/// summed over today (date_type 0), yesterday (1) or the last seven days (2).
		/// </summary>
		private static JsonObject LoadStrokeRanking(Request request)
		{
			string name = request["category_id"] == "2" ? "eat" : "stroke";
			var days = new List<string>();
			switch (request["date_type"]) {
				case "1": days.Add(DateTime.Today.AddDays(-1).ToString(DayFormat)); break;
				case "2": for (int i = 0; i < 7; i++) { days.Add(DateTime.Today.AddDays(-i).ToString(DayFormat)); } break;
				default: days.Add(DateTime.Today.ToString(DayFormat)); break;
			}
			return Ranking(request, request.Users
				.Where(u => u.Value["logins"] != null && days.Any(d => u.Value["logins"][d] != null))
				.Select(u => new Entry {
					deviceId = u.Key,
					user = u.Value.AsObject(),
					point = days.Sum(d => u.Value["logins"][d] == null ? 0 : (int)u.Value["logins"][d][name]),
				}), false);
		}

		// ---------- visits ----------

		private static readonly string[] HouseItems = { "bowl", "curtain", "dangle", "floor", "food", "house", "mat", "toy", "trimmer", "wall", "window" };

		private static JsonObject KeepHouse(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			var house = new JsonObject();
			foreach (var name in HouseItems.Concat(new[] { "cats" })) {
				house[name] = request[name];
			}
			user["house"] = house;
			return new JsonObject();
		}

		private static JsonObject LoadHouseList(Request request)
		{
			var list = new JsonArray();
			foreach (var u in request.Users) {
				if (u.Key == request["device_id"] || u.Value["status"] == null) {
					continue;
				}
				var status = u.Value["status"];
				list.Add(new JsonObject {
					["userId"] = (int)u.Value["user_id"],
					["userName"] = Text(status, "user_name") ?? string.Empty,
					["catId"] = Number(Text(status, "icon_id")),
					["bedId"] = Number(Text(status, "user_level")),
				});
			}
			return new JsonObject { ["userList"] = list };
		}

		/// <summary>
		/// The house that the user of ouchi_user_id last posted: cats as itemId_scale pairs (-1
		/// for none), furniture as id_x_y or id (-1 for none).
		/// </summary>
		private static JsonObject LoadHouse(Request request)
		{
			var owner = request.Users.FirstOrDefault(u => ((int)u.Value["user_id"]).ToString() == request["ouchi_user_id"]).Value;
			if (owner == null) {
				return null;
			}
			var house = owner["house"];
			var cats = new JsonArray();
			var body = new JsonObject { ["cats"] = cats };
			if (house == null) {
				return body;
			}
			var pairs = (Text(house, "cats") ?? string.Empty).Split('_');
			for (int i = 0; i + 1 < pairs.Length; i += 2) {
				if (Number(pairs[i]) > 0) {
					cats.Add(new JsonObject { ["id"] = Number(pairs[i]), ["s"] = Number(pairs[i + 1]) });
				}
			}
			foreach (var name in HouseItems) {
				var parts = (Text(house, name) ?? string.Empty).Split('_');
				if (Number(parts[0]) <= 0) {
					continue;
				}
				body[name] = new JsonObject {
					["id"] = Number(parts[0]),
					["x"] = parts.Length > 2 ? Number(parts[1]) : 0,
					["y"] = parts.Length > 2 ? Number(parts[2]) : 0,
				};
			}
			return body;
		}

		// ---------- device change ----------

		private static JsonObject LoadChangeCode(Request request)
		{
			var user = request.User;
			if (user == null || user["status"] == null) {
				return null;
			}
			var expires = DateTime.Now.AddDays(ChangeCodeDays);
			string code = random.Next(100000000, 1000000000).ToString();
			user["change"] = new JsonObject { ["code"] = code, ["expires"] = expires.ToString("o") };
			return new JsonObject {
				["newDeviceChangeCode"] = code,
				["expirationDatetime"] = expires.ToString("yyyy/MM/dd HH:mm"),
				["eof"] = true,
			};
		}

		/// <summary>
		/// Hands the account whose invitation code and change code were given to the posting
		/// device: its record moves to this device id. errorCode 1: no such codes; 2: expired.
		/// </summary>
		private static JsonObject ExecuteDeviceChange(Request request)
		{
			string deviceId = request["device_id"];
			if (string.IsNullOrEmpty(deviceId)) {
				return null;
			}
			var account = request.Users.FirstOrDefault(u =>
				Text(u.Value, "resistered_id") == request["invitation_code"] &&
				u.Value["change"] != null && Text(u.Value["change"], "code") == request["change_code"]);
			int errorCode = 0;
			if (account.Value == null) {
				errorCode = 1;
			} else if (DateTime.Parse(Text(account.Value["change"], "expires"), null, System.Globalization.DateTimeStyles.RoundtripKind) < DateTime.Now) {
				errorCode = 2;
			} else {
				var user = account.Value.AsObject();
				user.Remove("change");
				request.Users.Remove(account.Key);
				request.Users.Remove(deviceId);
				request.Users[deviceId] = user;
			}
			return new JsonObject { ["isComplete"] = errorCode == 0, ["errorCode"] = errorCode, ["eof"] = true };
		}

		// ---------- the reward server: partner apps that give jewels once installed ----------
		// The operator lists the partner apps in "rewardApps" (app_id, name_jp, name_en, desc_jp, desc_en,
		// icon_path, market_url, push_type, pckg_name); a partner app's first start on a device is kept in
		// "installs": device id to package name to the day it reported.

		private static IEnumerable<JsonObject> PartnerApps(Request request)
		{
			return request.state["rewardApps"] == null ? Enumerable.Empty<JsonObject>() : request.state["rewardApps"].AsArray().Select(a => a.AsObject());
		}

		private static string InstallDate(Request request, JsonObject app)
		{
			var installs = request.state["installs"];
			var device = installs == null ? null : installs[request["device_id"] ?? string.Empty];
			return device == null ? null : Text(device, (string)app["pckg_name"]);
		}

		/// <summary>The partner apps installed on the device and not yet rewarded there.</summary>
		private static List<JsonObject> Unrewarded(Request request)
		{
			var rewarded = request.User == null ? null : request.User["rewarded"];
			return PartnerApps(request).Where(app => InstallDate(request, app) != null &&
				(rewarded == null || !rewarded.AsArray().Any(id => (int)id == (int)app["app_id"]))).ToList();
		}

		private static JsonObject LoadPartnerApps(Request request)
		{
			var list = new JsonArray();
			foreach (var app in PartnerApps(request)) {
				var entry = app.DeepClone().AsObject();
				entry["install_date"] = InstallDate(request, app) ?? string.Empty;
				list.Add(entry);
			}
			return new JsonObject { ["app_list"] = list };
		}

		private static JsonObject CheckPartnerApps(Request request)
		{
			return new JsonObject { ["status"] = Unrewarded(request).Count > 0, ["list_size"] = PartnerApps(request).Count() };
		}

		private static void MarkRewarded(Request request, JsonObject app)
		{
			if (request.User["rewarded"] == null) {
				request.User["rewarded"] = new JsonArray();
			}
			request.User["rewarded"].AsArray().Add((int)app["app_id"]);
		}

		private static JsonObject RewardAll(Request request)
		{
			if (request.User == null) {
				return null;
			}
			var list = new JsonArray();
			foreach (var app in Unrewarded(request)) {
				MarkRewarded(request, app);
				list.Add(new JsonObject { ["app_id"] = (int)app["app_id"], ["push_type"] = (int)app["push_type"] });
			}
			return new JsonObject { ["reward_list"] = list };
		}

		/// <summary>Rewards one installed partner app, once: otherwise the request is refused.</summary>
		private static JsonObject Reward(Request request)
		{
			if (request.User == null) {
				return null;
			}
			var app = Unrewarded(request).FirstOrDefault(a => (string)a["pckg_name"] == request["package_name"]);
			if (app == null) {
				return null;
			}
			MarkRewarded(request, app);
			return new JsonObject();
		}

		// ---------- Facebook invitations and LINE messages ----------

		/// <summary>
		/// The posted friend ids that this device has not invited for this type within
		/// user_value01 minutes (ever, when it is not posted).
		/// </summary>
		private static JsonObject LoadCanInvite(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			var invites = user["invites"] == null ? new JsonArray() : user["invites"].AsArray();
			var since = request["user_value01"] == null ? DateTime.MinValue : DateTime.Now.AddMinutes(-request.Int("user_value01"));
			var list = new JsonArray();
			foreach (var id in (request["friend_identity"] ?? string.Empty).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries)) {
				bool invited = invites.Any(i => Text(i, "type") == request["type_id"] && Text(i, "id") == id &&
					DateTime.Parse(Text(i, "time"), null, System.Globalization.DateTimeStyles.RoundtripKind) >= since);
				if (!invited) {
					list.Add(new JsonObject { ["facebookId"] = id });
				}
			}
			return new JsonObject { ["list"] = list };
		}

		private static JsonObject Invite(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			if (user["invites"] == null) {
				user["invites"] = new JsonArray();
			}
			foreach (var id in (request["friend_identity"] ?? string.Empty).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries)) {
				user["invites"].AsArray().Add(new JsonObject { ["type"] = request["type_id"], ["id"] = id, ["time"] = DateTime.Now.ToString("o") });
			}
			return new JsonObject();
		}

		/// <summary>
		/// Counts the LINE messages of this type that the device sent today, this one included.
		/// </summary>
		private static JsonObject SendLineMessage(Request request)
		{
			var user = request.User;
			if (user == null) {
				return null;
			}
			var day = Child(Child(user, "line"), DateTime.Today.ToString(DayFormat));
			string type = request["type_id"] ?? "0";
			day[type] = ((int?)day[type] ?? 0) + 1;
			return new JsonObject { ["count"] = (int)day[type] };
		}
	
		// ---------- the stages players post ----------

		/// <summary>
		/// Keeps a posted stage under the next number, with its poster's name.
		/// </summary>
		private static JsonObject InsertPostingStage(Request request)
		{
			var user = request.User;
			if (user == null || string.IsNullOrEmpty(request["stage_data"])) {
				return null;
			}
			if (request.state["postingStages"] == null) {
				request.state["postingStages"] = new JsonArray();
			}
			var stages = request.state["postingStages"].AsArray();
			stages.Add(new JsonObject {
				["psId"] = stages.Count + 1,
				["user_name"] = Text(user["status"], "user_name") ?? string.Empty,
				["stage_data"] = request["stage_data"],
			});
			return new JsonObject();
		}

		/// <summary>
		/// Keeps a rating of a posted stage (what the player sends after playing it) in its "ratings".
		/// </summary>
		private static JsonObject RatePostingStage(Request request)
		{
			var stage = request.state["postingStages"]?.AsArray().FirstOrDefault(s => ((int)s["psId"]).ToString() == request["psId"]);
			return stage == null ? null : Append(stage.AsObject(), "ratings", request, new JsonObject());
		}

		/// <summary>
		/// The posted stages, newest first.
		/// </summary>
		private static JsonObject LoadPostingStageList(Request request)
		{
			var list = new JsonArray();
			if (request.state["postingStages"] != null) {
				foreach (var stage in request.state["postingStages"].AsArray().Reverse()) {
					list.Add(stage.DeepClone());
				}
			}
			return new JsonObject { ["list"] = list };
		}
	}
}
