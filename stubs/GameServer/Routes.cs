// Stand-in for the game server's API: the routes the client posts to, answered from the posted fields and the Store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    // Every reply is a JSON object with "error": 0 on success ("0" where the client reads it as text), else one of
    // these with a "msg". (4 is the client's own "no network"; it never comes from here.)
    // /system/news answers a bare array and the asset bundles their list of assets.
    public static class Errors
    {
        public const int WrongPassword = 1;   // /user/login: no such account or a wrong password
        public const int NameTaken = 2;       // /user/register: the name is taken
        public const int UnknownUser = 3;     // /client/...: no such userid (or /serversel: a wrong key)
        public const int BadNickname = 5;     // /client/user/nickname: empty or taken
        public const int BadRequest = 6;      // a field missing or out of range
        public const int NoDiamonds = 7;      // a purchase: too few diamonds (magic stones), or of a black-market good's currency
        public const int Used = 8;            // a bonus taken already, the day's buys used up, or a black-market good sold out
        public const int NotNow = 9;          // a bonus outside its hours, or not the current online-time reward
    }

    public class Routes
    {
        static readonly JsonSerializerOptions Write = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // The servers of the list, each [sid, number shown, name, state]; their API is this server itself.
        // The last one is where a new account goes. State: 0 new, 1 full, 2 normal, 3 idle, 4 not open, 5 closed.
        static readonly string[][] Servers =
        {
            new[] { "1", "1", "Aurora", "2" },
            new[] { "2", "2", "Borealis", "1" },
            new[] { "3", "3", "Cygnus", "4" },
            new[] { "4", "4", "Draco", "5" },
            new[] { "5", "5", "Eridanus", "0" },
        };

        readonly Server server;
        readonly Store store;

        Routes(Server server)
        {
            this.server = server;
            store = new Store(() => server.Clock());
        }

        public static void Register(Server server)
        {
            var r = new Routes(server);
            server.Route("/user/login", r.Login);
            server.Route("/user/register", r.Register);
            server.Route("/client/user/serversel", r.ServerSel);
            server.Route("/client/user/basic", r.Client(r.BasicRoute));
            server.Route("/client/user/pet", r.Client(r.Pet));
            server.Route("/client/user/item", r.Client(ListOf(a => a.Items)));
            server.Route("/client/user/petrefit", r.Client(ListOf(a => a.Refits)));
            server.Route("/client/user/stage", r.Client(r.Stage));
            server.Route("/client/user/tujian", r.Client(ListOf(a => a.Tujian)));
            server.Route("/client/user/mail", r.Client(ListOf(a => a.Mails)));
            server.Route("/client/user/rank", r.Client(r.Rank));
            server.Route("/client/user/nickname", r.Client(r.Nickname));
            server.Route("/client/user/gender", r.Client(r.Gender));
            server.Route("/client/user/choose", r.Client(r.Choose));
            server.Route("/client/user/newbie", r.Client(r.Newbie));
            server.Route("/client/activity/signinfo", r.Client(r.SignInfo));
            server.Route("/client/activity/bonus", r.Client(r.ActivityBonus));
            server.Route("/client/activity/onlinetime", r.Client(r.OnlineTime));
            server.Route("/client/stage/entry", r.Client(r.ShipEntry));
            server.Route("/client/bag/buy", r.Client(r.BagBuy));
            server.Route("/client/shop/coin", r.Client((req, a) => r.Buy(a, "coin")));
            server.Route("/client/shop/energy", r.Client((req, a) => r.Buy(a, "energy")));
            server.Route("/client/task/activity", r.Client(r.TaskActivity));
            server.Route("/client/task/activitybonus", r.Client(r.TaskActivityBonus));
            server.Route("/client/charge/chargeback", r.Client(r.ChargeBack));
            server.Route("/pvp/match", r.Client(r.Match));
            server.Route("/pvp/out", r.Client(r.Out));
            server.Route("/user/sdklogin", r.SdkLogin);
            server.Route("/user/bindfacebook", r.Client(r.BindFacebook));
            server.Route("/facebook/bindfacebook", r.Client(r.BindFacebook));
            server.Route("/facebook/invite", r.Client(r.Invite));
            server.Route("/system/config", r.SystemConfig);
            server.Route("/system/news", r.News);
            server.Route("/client/bag/team", r.Client(r.Team));
            server.Route("/client/shop/unlock", r.Client(r.Unlock));
            // blank asset bundles for NetworkResources: a bundle's body lists its assets, one file name a line
            var bundles = new Dictionary<string, string>
            {
                ["/res1/Music.assetbundle"] = "stage.ogg\nboss.ogg\nlogin.ogg\n",
                ["/res1/Model.assetbundle"] = "",
                ["/res2/Scenes.unity3d"] = "",
                ["/res2/UI.assetbundle"] = "",
            };
            foreach (KeyValuePair<string, string> bundle in bundles)
                server.Route(bundle.Key, _ => bundle.Value);
            server.Route("/client/user/task", r.Client(r.TaskList));
            server.Route("/client/task/award", r.Client(r.TaskAward));
            server.Route("/client/task/allbonus", r.Client(r.TaskAllBonus));
            server.Route("/client/stage/autofetch", r.Client(r.AutoFetch));
            server.Route("/client/user/activitymap", r.Client(r.ActivityMap));
            server.Route("/client/newact/randtask", r.Client(r.RandTask));
            server.Route("/client/newact/bosschallenge", r.Client(r.BossChallenge));
            server.Route("/client/user/black", r.Client(r.Black));
            server.Route("/client/user/blackrefresh", r.Client(r.BlackRefresh));
            server.Route("/client/user/blackbuy", r.Client(r.BlackBuy));
        }

        #region replies

        static string Reply(JsonObject o) { return o.ToJsonString(Write); }

        static JsonObject Ok() { return new JsonObject { ["error"] = 0 }; }

        // for the routes whose reply the client checks as text (json["error"].Str == "0")
        static JsonObject OkText() { return new JsonObject { ["error"] = "0" }; }

        static JsonObject Refused(int code, string msg) { return new JsonObject { ["error"] = code, ["msg"] = msg }; }

        static string Error(int code, string msg) { return Reply(new JsonObject { ["error"] = code, ["msg"] = msg }); }

        static JsonArray Row(IEnumerable<string> row) { return new JsonArray(row.Select(v => (JsonNode)JsonValue.Create(v)).ToArray()); }

        static JsonArray Rows(IEnumerable<string[]> rows) { return new JsonArray(rows.Select(r => (JsonNode)Row(r)).ToArray()); }

        // A /client/... route (and /pvp, the Facebook binds): the handler gets the account of the posted userid, its day's counters turned over
        // on a new day; an unknown one is refused.
        Func<Request, string> Client(Func<Request, Account, string> handler)
        {
            return req =>
            {
                Account a = store.ById(req["userid"]);
                if (a == null) return Error(Errors.UnknownUser, "user info verification failed");
                store.TurnDay(a);
                return handler(req, a);
            };
        }

        JsonArray ServerList()
        {
            return Rows(Servers.Select(s => s.Concat(new[] { server.Url }).ToArray()));
        }

        // [0 user_id, 1 nickname, 2 sex, 3 user_level, 4 current_exp, 5 user_coins, 6 user_diamond, 7 energy,
        //  8 energy_update_time (seconds to the next point, 0 when full), 9 vip_level, 10 awards to take, 11 unread mails,
        //  12 activity bonus "1"/"0", 13 bag places, 14 formation seats unlocked, 15 magic stone debris]
        JsonArray Basic(Account a)
        {
            bool full = int.Parse(a.Energy) >= store.MaxEnergy(a.Level);
            return Row(new[]
            {
                a.UserID, a.Nickname, a.Sex, a.Level, a.Exp, a.Coins, a.Diamond, a.Energy,
                full ? "0" : store.EnergyAutoAddTimes(), a.Vip, a.Awards,
                a.Mails.Count(m => m[4] == "0").ToString(), store.ActivityBonus(a), a.BagSlots.ToString(), a.UnlockTimes.ToString(),
                a.Debris
            });
        }

        static JsonArray Teams(Account a)
        {
            return new JsonArray(a.Teams.OrderBy(t => t.Key).Select(t =>
                (JsonNode)new JsonObject { ["team_id"] = t.Key, ["team"] = Rows(t.Value) }).ToArray());
        }

        #endregion

        #region login server

        // uname, pwd, pt → userid, last_sid ("0": none yet), key, server_list, fbid
        string Login(Request req)
        {
            Account a = store.ByName(req["uname"]);
            if (a == null) return Error(Errors.WrongPassword, "no such account");
            if (a.Pwd != req["pwd"]) return Error(Errors.WrongPassword, "wrong password");
            a.Key = store.RandomText(16);
            JsonObject o = Ok();
            o["userid"] = a.UserID;
            o["last_sid"] = a.LastSid;
            o["key"] = a.Key;
            o["server_list"] = ServerList();
            o["fbid"] = a.FbID;
            return Reply(o);
        }

        // uname, pwd, mobile, pt → userid, username, pwd, key, server_list. An empty uname registers a guest.
        string Register(Request req)
        {
            string name = req["uname"] ?? "";
            if (name != "" && store.ByName(name) != null) return Error(Errors.NameTaken, "the name is taken");
            if (name != "" && string.IsNullOrEmpty(req["pwd"])) return Error(Errors.BadRequest, "no password");
            Account a = store.Register(name, req["pwd"]);
            a.Key = store.RandomText(16);
            JsonObject o = Ok();
            o["userid"] = a.UserID;
            o["username"] = a.UserName;
            o["pwd"] = a.Pwd;
            o["key"] = a.Key;
            o["server_list"] = ServerList();
            return Reply(o);
        }

        #endregion

        #region the player's data

        // userid, sid, key[, fbid, fbname] → basic, the day's counters, newbie, the bonuses' states
        string ServerSel(Request req)
        {
            Account a = store.ById(req["userid"]);
            if (a == null || a.Key != req["key"]) return Error(Errors.UnknownUser, "user info verification failed");
            if (!Servers.Any(s => s[0] == req["sid"])) return Error(Errors.BadRequest, "no such server");
            store.TurnDay(a);
            a.LastSid = req["sid"];
            JsonObject o = Ok();
            o["basic"] = Basic(a);
            o["buy_energy_times"] = a.BuyEnergyTimes.ToString();
            o["buy_coin_times"] = a.BuyCoinTimes.ToString();
            o["newbie"] = a.Newbie.ToString();
            o["newer_bonus"] = a.NewerBonus;
            o["raids"] = Rows(a.Raids);
            if (a.ChargeMoney == "0") o["first_charge_bonus"] = Rows(new[] { new[] { "2", "100" }, new[] { "50007", "1" } });
            o["charge_money"] = a.ChargeMoney;
            o["online_time_bonus"] = a.Online;
            // only when some is taken: the client reads an empty list as both taken
            if (a.EnergyGet.Count > 0) o["energy_get"] = Row(a.EnergyGet);
            return Reply(o);
        }

        // back → basic (MusicController.updateBasic)
        string BasicRoute(Request req, Account a)
        {
            JsonObject o = Ok();
            o["basic"] = Basic(a);
            return Reply(o);
        }

        // list [[AutoPetID, PetID, level]], team [{"team_id":"1","team":[[AutoPetID, order, leader]]}]
        string Pet(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Pets);
            o["team"] = Teams(a);
            return Reply(o);
        }

        // list: the account's rows as they are (items [ItemID, amount], refits [AutoPetID, PartID],
        // tujian [PetID, times got], mails [mail_id, title, content, time, read])
        static Func<Request, Account, string> ListOf(Func<Account, List<string[]>> rows)
        {
            return (req, a) =>
            {
                JsonObject o = Ok();
                o["list"] = Rows(rows(a));
                return Reply(o);
            };
        }

        // list [[stage_id, stars]], bonus [map_id] (star bonuses taken)
        string Stage(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Stages);
            o["bonus"] = Row(a.StarBonus);
            return Reply(o);
        }

        // seven-day: signed ("1" signed today), condition (days signed); monthly: count_signed, count_condition;
        // count_bonus [[day, item, amount]] for days 1..30, sign_bonus [[day, item, amount]] for days 1..7
        string SignInfo(Request req, Account a)
        {
            JsonObject o = Ok();
            o["signed"] = a.Signed;
            o["condition"] = a.SevenDays;
            o["count_signed"] = a.CountSigned;
            o["count_condition"] = a.MonthDays;
            o["count_bonus"] = Rows(Enumerable.Range(1, 30).Select(d =>
                d % 7 == 0 ? new[] { d.ToString(), "2", "20" } : new[] { d.ToString(), "1", (500 * d).ToString() }));
            o["sign_bonus"] = Rows(Enumerable.Range(1, 7).Select(d =>
                d == 7 ? new[] { "7", "50007", "1" } : new[] { d.ToString(), d % 2 == 0 ? "2" : "1", d % 2 == 0 ? "10" : "1000" }));
            return Reply(o);
        }

        // act=rand&gender → list of untaken names; nname&gender → sets the nickname (and the sex); empty or taken: refused
        string Nickname(Request req, Account a)
        {
            JsonObject o = Ok();
            if (req["act"] == "rand")
            {
                o["list"] = Row(store.FreeNames(req["gender"]));
                return Reply(o);
            }
            string name = req["nname"];
            if (string.IsNullOrEmpty(name)) return Error(Errors.BadNickname, "no nickname");
            if (store.Accounts.Any(x => x != a && x.Nickname == name)) return Error(Errors.BadNickname, "the nickname is taken");
            a.Nickname = name;
            if (req["gender"] == "1" || req["gender"] == "2") a.Sex = req["gender"];
            o["nickname"] = a.Nickname;
            return Reply(o);
        }

        // gender "1"/"2" → sets the sex
        string Gender(Request req, Account a)
        {
            if (req["gender"] != "1" && req["gender"] != "2") return Error(Errors.BadRequest, "no such gender");
            a.Sex = req["gender"];
            JsonObject o = Ok();
            o["gender"] = a.Sex;
            return Reply(o);
        }

        // select (1-based place in SelectCaptainList) → the captain [petID, level] as the first pet, leading team "1";
        // the tutorial goes on at its third stage (newbie_state 5). Refused once the player has pets.
        string Choose(Request req, Account a)
        {
            string[] captain = store.Captain(req["select"]);
            if (captain == null) return Error(Errors.BadRequest, "no such captain");
            if (a.Pets.Count > 0) return Error(Errors.BadRequest, "the captain is chosen already");
            string auto = (a.NextAutoID++).ToString();
            a.Pets.Add(new[] { auto, captain[0], captain[1] });
            a.Teams["1"] = new List<string[]> { new[] { auto, "1", "1" } };
            for (int t = 2; t <= 4; t++) a.Teams[t.ToString()] = new List<string[]>();   // the other three teams start empty
            a.Tujian.Add(new[] { captain[0], "1" });
            a.Newbie = Math.Max(a.Newbie, 5);
            JsonObject o = Ok();
            o["pet"] = Rows(a.Pets);
            o["team"] = Teams(a);
            return Reply(o);
        }

        // step → the tutorial's progress (newbie_state)
        string Newbie(Request req, Account a)
        {
            int step;
            if (!int.TryParse(req["step"], out step)) return Error(Errors.BadRequest, "no step");
            a.Newbie = step;
            JsonObject o = Ok();
            o["newbie"] = a.Newbie.ToString();
            return Reply(o);
        }

        #endregion

        #region rewards

        // The reply to a reward taken: basic, pet [[AutoPetID, PetID, level]] (the new pets, when some),
        // item [[ItemID, amount now]] (when some), and the rewards as rows [res_id, amount] under rowsName.
        JsonObject Rewarded(Account a, IEnumerable<Reward> rewards, string rowsName)
        {
            var pets = new List<string[]>();
            var items = new List<string[]>();
            foreach (Reward r in rewards) store.Give(a, r, pets, items);
            JsonObject o = Ok();
            o["basic"] = Basic(a);
            if (pets.Count > 0) o["pet"] = Rows(pets);
            if (items.Count > 0) o["item"] = Rows(items);
            o[rowsName] = Rows(rewards.Select(r => new[] { r.res_id, r.amount }));
            return o;
        }

        // aid, condition → aid 6: the newbie gift, once; 21: the free stamina at 12 h / 18 h; 13: the online-time reward
        string ActivityBonus(Request req, Account a)
        {
            switch (req["aid"])
            {
                case "6": return NewbieGift(a);
                case "21": return FreeEnergy(a);
                case "13": return OnlineBonus(req, a);
            }
            return Error(Errors.BadRequest, "no such activity");
        }

        // → basic, pet, item, get_bonus; marks the gift taken (newer_bonus "1")
        string NewbieGift(Account a)
        {
            if (a.NewerBonus != "0") return Error(Errors.Used, "the newbie gift is taken already");
            a.NewerBonus = "1";
            return Reply(Rewarded(a, store.Bonus.NewbieGift, "get_bonus"));
        }

        // → basic, energy_get ("12" or "18": the hour taken), get_items [["3", energy]]; once an hour a day,
        // at 12:00-14:00 and 18:00-20:00 of the server's time
        string FreeEnergy(Account a)
        {
            int hour = store.Hour();
            string slot = hour >= 12 && hour < 14 ? "12" : hour >= 18 && hour < 20 ? "18" : null;
            if (slot == null) return Error(Errors.NotNow, "free stamina is given at 12:00-14:00 and 18:00-20:00");
            if (a.EnergyGet.Contains(slot)) return Error(Errors.Used, "this free stamina is taken already");
            a.EnergyGet.Add(slot);
            JsonObject o = Rewarded(a, new[] { new Reward { res_id = "3", amount = store.Bonus.FreeEnergy } }, "get_items");
            o["energy_get"] = slot;
            return Reply(o);
        }

        // condition (the minutes of the current reward, the client counts the time online) → basic, pet, item,
        // get_bonus, online_time_bonus (the minutes of the next reward, "0" when today's are all taken).
        // Refused (with basic and online_time_bonus, the current one) when all are taken or condition is not the current one.
        string OnlineBonus(Request req, Account a)
        {
            int i = store.Bonus.Online.FindIndex(r => r.minutes == a.Online);
            if (a.Online == "0" || i < 0 || req["condition"] != a.Online)
            {
                JsonObject e = a.Online == "0" || i < 0
                    ? Refused(Errors.Used, "today's online rewards are all taken")
                    : Refused(Errors.NotNow, "not the current online reward");
                e["basic"] = Basic(a);
                e["online_time_bonus"] = a.Online;
                return Reply(e);
            }
            a.Online = i + 1 < store.Bonus.Online.Count ? store.Bonus.Online[i + 1].minutes : "0";
            JsonObject o = Rewarded(a, new Reward[] { store.Bonus.Online[i] }, "get_bonus");
            o["online_time_bonus"] = a.Online;
            return Reply(o);
        }

        // → bonus [[minutes, res_id, amount]]: today's online-time rewards, in order
        string OnlineTime(Request req, Account a)
        {
            JsonObject o = Ok();
            o["bonus"] = Rows(store.Bonus.Online.Select(r => new[] { r.minutes, r.res_id, r.amount }));
            return Reply(o);
        }

        #endregion

        #region purchases

        // → basic; BagExpansion (ChargesInfo) diamonds for Store.BagExpansionSlots more places
        string BagBuy(Request req, Account a)
        {
            if (!store.Spend(a, store.Charge("BagExpansion"))) return Error(Errors.NoDiamonds, "not enough magic stones");
            a.BagSlots += Store.BagExpansionSlots;
            JsonObject o = Ok();
            o["basic"] = Basic(a);
            return Reply(o);
        }

        // kind "coin" / "energy" → basic, buy_<kind>_times (today's buys). A buy costs <kind>_buy_cost diamonds for
        // <kind>_buy_amount coins / energy (ConfigInfo), at most buy_times_limit a day. A refusal carries basic and the
        // count too (the client reads them whatever the error).
        string Buy(Account a, string kind)
        {
            int times = kind == "coin" ? a.BuyCoinTimes : a.BuyEnergyTimes;
            int cost = store.Config(kind + "_buy_cost");
            JsonObject o;
            if (times >= store.Config("buy_times_limit")) o = Refused(Errors.Used, "no more buys today");
            else if (!store.Spend(a, cost)) o = Refused(Errors.NoDiamonds, "not enough magic stones");
            else
            {
                int amount = store.Config(kind + "_buy_amount");
                if (kind == "coin") { a.Coins = (Store.Num(a.Coins) + amount).ToString(); a.BuyCoinTimes = ++times; }
                else { a.Energy = (Store.Num(a.Energy) + amount).ToString(); a.BuyEnergyTimes = ++times; }
                o = Ok();
            }
            o["basic"] = Basic(a);
            o["buy_" + kind + "_times"] = times.ToString();
            return Reply(o);
        }

        // pt → error "0", basic, total_charge. Payment is a stand-in that never completes: the total stays.
        string ChargeBack(Request req, Account a)
        {
            JsonObject o = OkText();
            o["basic"] = Basic(a);
            o["total_charge"] = a.ChargeMoney;
            return Reply(o);
        }

        #endregion

        #region activities

        // → list [[Id, activityId, allNums, WentId, type, des, danwei, nowNums, isfinish, CanGetaward (taken)]],
        // bonus [[Id, res_id, amount]], info [a, b], exists "1" when the account has activities, else "0"
        string TaskActivity(Request req, Account a)
        {
            var rows = a.Activities.Select(x => new { row = x, act = store.ActivityOf(x[0]) }).Where(x => x.act != null).ToList();
            JsonObject o = Ok();
            o["list"] = Rows(rows.Select(x => new[]
            {
                x.act.id, x.act.activity_id, x.act.all, x.act.went, x.act.type, x.act.des, x.act.unit, x.row[1],
                Store.Num(x.row[1]) >= Store.Num(x.act.all) ? "1" : "0", x.row[2]
            }));
            o["bonus"] = Rows(rows.SelectMany(x => x.act.bonus.Select(b => new[] { x.act.id, b.res_id, b.amount })));
            o["info"] = Row(store.Bonus.ActivityInfo);
            o["exists"] = rows.Count > 0 ? "1" : "0";
            return Reply(o);
        }

        // id → basic, pet, item, get_bonus: a finished activity's reward, once (ActivityShowItem.GetAward)
        string TaskActivityBonus(Request req, Account a)
        {
            string[] row = a.Activities.FirstOrDefault(x => x[0] == req["id"]);
            Activity act = row == null ? null : store.ActivityOf(row[0]);
            if (act == null) return Error(Errors.BadRequest, "no such activity");
            if (row[2] == "1") return Error(Errors.Used, "the reward is taken already");
            if (Store.Num(row[1]) < Store.Num(act.all)) return Error(Errors.NotNow, "the activity is not finished");
            row[2] = "1";
            return Reply(Rewarded(a, act.bonus, "get_bonus"));
        }

        #endregion

        #region the ladder

        // team → state "wait" (with first_connect on the first call of a wait) until an opponent is found, on the
        // second call; then state "join", pvpid, role, ahead, opponent [user_id, nickname, level, sex, vip],
        // rate (the player's chance in percent, by the teams' levels), rand (30 numbers 0..99 for the fight),
        // pet_team [[AutoPetID, PetID, level, leader]] (the opponent's team "1"), refit_part {AutoPetID: [PartID]}
        string Match(Request req, Account a)
        {
            List<string[]> team;
            if (req["team"] == null || !a.Teams.TryGetValue(req["team"], out team) || team.Count == 0)
                return Error(Errors.BadRequest, "no such team");
            a.PvpCalls++;
            Account b = store.Opponent(a);
            JsonObject o = Ok();
            if (a.PvpCalls < 2 || b == null)
            {
                o["state"] = "wait";
                if (a.PvpCalls == 1) o["first_connect"] = "1";
                return Reply(o);
            }
            a.PvpCalls = 0;
            int pvpid = store.NextPvpID();
            List<string[]> theirs = b.Teams["1"];
            int mine = TeamLevels(a, team), their = TeamLevels(b, theirs);
            var rand = new Random(pvpid);
            o["state"] = "join";
            o["pvpid"] = pvpid.ToString();
            o["role"] = "1";
            o["ahead"] = mine >= their ? "1" : "0";
            o["opponent"] = Row(new[] { b.UserID, b.Nickname, b.Level, b.Sex, b.Vip });
            o["rate"] = (100 * mine / Math.Max(1, mine + their)).ToString();
            o["rand"] = Row(Enumerable.Range(0, 30).Select(_ => rand.Next(100).ToString()));
            o["pet_team"] = Rows(theirs.Select(m =>
            {
                string[] pet = b.Pets.First(p => p[0] == m[0]);
                return new[] { pet[0], pet[1], pet[2], m[2] };
            }));
            var refits = new JsonObject();
            foreach (string[] m in theirs)
            {
                string[] parts = b.Refits.Where(r => r[0] == m[0]).Select(r => r[1]).ToArray();
                if (parts.Length > 0) refits[m[0]] = Row(parts);
            }
            o["refit_part"] = refits;
            return Reply(o);
        }

        static int TeamLevels(Account a, List<string[]> team)
        {
            return team.Sum(m => Store.Num(a.Pets.First(p => p[0] == m[0])[2]));
        }

        // → error 0; leaves the queue
        string Out(Request req, Account a)
        {
            a.PvpCalls = 0;
            return Reply(Ok());
        }

        #endregion

        #region device sign-in and Facebook

        // uid, uname ("guest", "facebook"), pt → error "0", userid, key, server_list. The device's account is found by
        // its uid, or made on first sight like a guest's registration (newbie_state 0).
        string SdkLogin(Request req)
        {
            string uid = req["uid"];
            if (string.IsNullOrEmpty(uid)) return Error(Errors.BadRequest, "no uid");
            Account a = store.BySdkUid(uid);
            if (a == null)
            {
                a = store.Register("", null);
                a.SdkUid = uid;
            }
            a.SdkName = req["uname"] ?? "";
            a.Key = store.RandomText(16);
            JsonObject o = OkText();
            o["userid"] = a.UserID;
            o["key"] = a.Key;
            o["server_list"] = ServerList();
            return Reply(o);
        }

        // uname[, sid], pt → error "0"; the Facebook name is bound to the account
        string BindFacebook(Request req, Account a)
        {
            if (string.IsNullOrEmpty(req["uname"])) return Error(Errors.BadRequest, "no name");
            a.FbID = req["uname"];
            return Reply(OkText());
        }

        // friends (separated by ",") → error "0"; the friends are recorded as invited
        string Invite(Request req, Account a)
        {
            foreach (string f in (req["friends"] ?? "").Split(','))
                if (f.Trim() != "" && !a.Invited.Contains(f.Trim())) a.Invited.Add(f.Trim());
            return Reply(OkText());
        }

        #endregion

        #region system data

        // act=count → count (tables); act=list → one table a line, then an empty line
        string SystemConfig(Request req)
        {
            if (req["act"] == "count")
            {
                JsonObject o = Ok();
                o["count"] = store.SystemLines.Count.ToString();
                return Reply(o);
            }
            if (req["act"] == "list") return string.Join("\n", store.SystemLines) + "\n\n";
            return Error(Errors.BadRequest, "no such act");
        }

        // act=list → [[news_id, news_type, title, content, remarks, roll_show]]
        string News(Request req)
        {
            return Rows(new[] { new[] { "1", "1", "Notice", "Welcome to the fleet! The first-charge gift is waiting in the shop.", "", "1" } }).ToJsonString(Write);
        }

        #endregion

        #region the rankings

        // Each board's column of the ranking row, boards 1-10: arena wins, ladder points, win streak, ladder wins, all pets'
        // fight, team 1's fight, all pets' stars, the normal stages' stars, the normal stages cleared, the expedition's
        static readonly int[] BangColumn = { 7, 10, 11, 12, 13, 14, 15, 4, 3, 6 };

        // A player's ranking row: [name, leader's PetID, leader's level, normal stages cleared, their stars (a stage's star
        // bits 1, 2, 4), vip, expedition stages cleared, arena wins, arena win %, ladder win %, ladder points, win streak,
        // ladder wins, all pets' fight, team 1's fight, all pets' stars]. The leader is team 1's, else the first pet.
        string[] BangRow(Account a)
        {
            List<string[]> team = a.Teams["1"];
            string[] leader = team.Where(m => m[2] == "1").Select(m => a.Pets.First(p => p[0] == m[0])).FirstOrDefault() ?? a.Pets[0];
            var normal = store.StagesOf(a, "1");
            return new[]
            {
                a.Nickname, leader[1], leader[2], normal.Count.ToString(),
                normal.Sum(s => new[] { 1, 2, 4 }.Count(bit => (Store.Num(s[1]) & bit) != 0)).ToString(), a.Vip,
                store.StagesOf(a, "6").Count.ToString(), a.PveWins, Percent(a.PveWins, a.PveFights), Percent(a.PvpWins, a.PvpFights),
                a.PvpPoints, a.PvpStreak, a.PvpWins, a.Pets.Sum(p => store.Fight(p)).ToString(),
                team.Sum(m => store.Fight(a.Pets.First(p => p[0] == m[0]))).ToString(), a.Pets.Sum(p => store.Stars(p[1])).ToString()
            };
        }

        static string Percent(string wins, string fights)
        {
            return Store.Num(fights) == 0 ? "0" : (100 * Store.Num(wins) / Store.Num(fights)).ToString();
        }

        // → list [the rows of boards 1-10, each highest first], mine (the player's row), rank [the player's place on each
        // board]. The players ranked are the accounts with pets; a board keeps the rows with nothing on it (the client
        // drops them), last.
        string Rank(Request req, Account a)
        {
            var players = store.Accounts.Where(x => x.Pets.Count > 0).Select(x => (account: x, row: BangRow(x))).ToList();
            var boards = new JsonArray();
            var ranks = new List<string>();
            foreach (int column in BangColumn)
            {
                var board = players.OrderByDescending(x => Store.Num(x.row[column])).ToList();
                boards.Add(Rows(board.Select(x => x.row)));
                ranks.Add((board.FindIndex(x => x.account == a) + 1).ToString());
            }
            JsonObject o = Ok();
            o["list"] = boards;
            o["mine"] = Row(BangRow(a));
            o["rank"] = Row(ranks);
            return Reply(o);
        }

        #endregion

        #region tasks

        // (task, account's row) of each of the account's tasks
        IEnumerable<(Task task, string[] row)> Tasks(Account a)
        {
            return a.Tasks.Select(x => (task: store.Bonus.Tasks.FirstOrDefault(t => t.id == x[1]), row: x)).Where(x => x.task != null);
        }

        // the done tasks not taken
        IEnumerable<(Task task, string[] row)> Waiting(Account a)
        {
            return Tasks(a).Where(x => x.row[3] == "0" && x.task.Done(x.row[2]));
        }

        // the awards waiting (basic's NewBonus)
        void CountAwards(Account a)
        {
            a.Awards = Waiting(a).Count().ToString();
        }

        // → list [[AutoTaskID, task_id, task_type, task_name, target_desc, target_value, task_schedule_value, is_done, get_bonus]],
        // bonus [[task_id, res_id, amount]]
        string TaskList(Request req, Account a)
        {
            var rows = Tasks(a).ToList();
            JsonObject o = Ok();
            o["list"] = Rows(rows.Select(x => new[]
            {
                x.row[0], x.task.id, x.task.type, x.task.name, x.task.desc, x.task.target, x.row[2], x.task.Done(x.row[2]) ? "1" : "0", x.row[3]
            }));
            o["bonus"] = Rows(rows.SelectMany(x => x.task.bonus.Select(b => new[] { x.task.id, b.res_id, b.amount })));
            return Reply(o);
        }

        // tid (AutoTaskID) → basic, pet, item, get_bonus: a done task's reward, once
        string TaskAward(Request req, Account a)
        {
            var x = Tasks(a).FirstOrDefault(t => t.row[0] == req["tid"]);
            if (x.task == null) return Error(Errors.BadRequest, "no such task");
            if (x.row[3] == "1") return Error(Errors.Used, "the reward is taken already");
            if (!x.task.Done(x.row[2])) return Error(Errors.NotNow, "the task is not done");
            x.row[3] = "1";
            CountAwards(a);
            return Reply(Rewarded(a, x.task.bonus, "get_bonus"));
        }

        // → basic, pet, item, get_bonus: the rewards of every done task not taken
        string TaskAllBonus(Request req, Account a)
        {
            var done = Waiting(a).ToList();
            if (done.Count == 0) return Error(Errors.Used, "no reward is waiting");
            foreach (var x in done) x.row[3] = "1";
            CountAwards(a);
            return Reply(Rewarded(a, done.SelectMany(x => x.task.bonus).ToList(), "get_bonus"));
        }

        #endregion

        #region the expedition

        // the stage ids of the expedition map (the world of map_type "6"), in order
        List<string> ShipStages()
        {
            string map = store.Rows("WorldTable").Where(w => (string)w["map_type"] == "6").Select(w => (string)w["map_id"]).FirstOrDefault();
            return store.Rows("StageTable").Where(r => (string)r["map_id"] == map).Select(r => (string)r["stage_id"]).ToList();
        }

        // stageid, shipid → as ActEntry, for the ship's current stage only: the first expedition stage not cleared.
        string ShipEntry(Request req, Account a)
        {
            if (req["shipid"] == null) return ActEntry(req, a);
            string next = ShipStages().FirstOrDefault(id => !a.Stages.Any(s => s[0] == id));
            if (next == null || req["stageid"] != next) return Error(Errors.BadRequest, "not the ship's current stage");
            return ActEntry(req, a);
        }

        // wid (ship id) → basic, pet, item, get_items [[res_id, amount]]: the drops of every cleared expedition stage,
        // once a day a ship; refused when no stage is cleared
        string AutoFetch(Request req, Account a)
        {
            if (string.IsNullOrEmpty(req["wid"])) return Error(Errors.BadRequest, "no ship");
            var cleared = ShipStages().Where(id => a.Stages.Any(s => s[0] == id)).ToList();
            if (cleared.Count == 0) return Error(Errors.NotNow, "no expedition stage is cleared");
            if (a.ShipFetch.TryGetValue(req["wid"], out string day) && day == store.Today()) return Error(Errors.Used, "the quick run is done today");
            a.ShipFetch[req["wid"]] = store.Today();
            var drops = cleared.SelectMany(id => store.Stage(id)["drop"].AsArray())
                .Select(d => new Reward { res_id = (string)d[0], amount = (string)d[1] }).ToList();
            return Reply(Rewarded(a, drops, "get_items"));
        }

        #endregion

        #region teams

        // team [{"team_id":"1","team":[[AutoPetID, order, leader "1"/"0"]]}] → team: every team of the account after the
        // posted ones replace theirs. Refused when a team is not 1..4, a pet is not the player's or twice in a team, an
        // order is not 1..8 or taken twice, or a team has two leaders (a team made from empty slots has none).
        string Team(Request req, Account a)
        {
            var posted = new Dictionary<string, List<string[]>>();
            try
            {
                foreach (JsonNode t in JsonNode.Parse(req["team"] ?? "").AsArray())
                {
                    string id = (string)t["team_id"];
                    List<string[]> rows = t["team"].AsArray().Select(m => m.AsArray().Select(v => (string)v).ToArray()).ToList();
                    bool ok = new[] { "1", "2", "3", "4" }.Contains(id) && rows.All(m => m.Length == 3 && a.Pets.Any(p => p[0] == m[0])
                        && int.TryParse(m[1], out int order) && order >= 1 && order <= 8)
                        && rows.Select(m => m[0]).Distinct().Count() == rows.Count && rows.Select(m => m[1]).Distinct().Count() == rows.Count
                        && rows.Count(m => m[2] == "1") <= 1;
                    if (!ok) return Error(Errors.BadRequest, "bad team " + id);
                    posted[id] = rows;
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is NullReferenceException)
            {
                return Error(Errors.BadRequest, "bad team");
            }
            foreach (KeyValuePair<string, List<string[]>> t in posted) a.Teams[t.Key] = t.Value;
            JsonObject o = Ok();
            o["team"] = Teams(a);
            return Reply(o);
        }

        // → basic. Unlocks the next formation seat (of 3) for its price in UnlockPosPriceList; a refusal carries basic too.
        string Unlock(Request req, Account a)
        {
            JsonArray prices = store.Rows("UnlockPosPriceList");
            JsonObject o;
            if (a.UnlockTimes >= prices.Count) o = Refused(Errors.BadRequest, "every seat is unlocked");
            else if (!store.Spend(a, int.Parse((string)prices[a.UnlockTimes]))) o = Refused(Errors.NoDiamonds, "not enough magic stones");
            else
            {
                a.UnlockTimes++;
                o = Ok();
            }
            o["basic"] = Basic(a);
            return Reply(o);
        }

        #endregion

        #region activity stages and the black market

        // → list (the activity maps, rows of 14), daily {map_id: times entered today}, energy_time [the free-stamina hours]
        string ActivityMap(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(store.Act.Maps);
            var daily = new JsonObject();
            foreach (KeyValuePair<string, int> d in a.ActDaily) daily[d.Key] = d.Value.ToString();
            o["daily"] = daily;
            o["energy_time"] = Row(new[] { "12", "18" });
            return Reply(o);
        }

        // → rand_list [[rand_id, stage_id, star, icon]] (the day's three slots), daily_times (fought today)
        string RandTask(Request req, Account a)
        {
            JsonObject o = Ok();
            o["rand_list"] = Rows(store.Act.RandTasks);
            o["daily_times"] = a.RandTimes.ToString();
            return Reply(o);
        }

        // → list [[boss id, status "2" fought, time]]: today's boss challenges
        string BossChallenge(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.BossFights);
            return Reply(o);
        }

        // stageid[, battle_type "boss" / "rand_task", battle_id, tickets "1"] → the stage's entry (stage_id, monster, drop),
        // basic, item [[ItemID, amount now]] when a ticket is used. A boss must be unlocked and its stage be stageid; past
        // daily_boss_challenge_times a boss ticket (50010) is needed. A random challenge must be one of the day's slots,
        // at most daily_rand_task_times a day. An activity stage counts against its map's times_limit. The stage's energy is spent.
        string ActEntry(Request req, Account a)
        {
            JsonObject stage = store.Stage(req["stageid"]);
            if (stage == null) return Error(Errors.BadRequest, "no such stage");
            int energy = stage["energy"] == null ? 0 : Store.Num((string)stage["energy"]);
            if (Store.Num(a.Energy) < energy) return Error(Errors.BadRequest, "too little stamina");
            var items = new List<string[]>();
            if (req["battle_type"] == "boss")
            {
                JsonObject boss = store.Rows("BossTianzhan").Select(b => b.AsObject()).FirstOrDefault(b => (string)b["Id"] == req["battle_id"]);
                if (boss == null || (string)boss["stageid"] != req["stageid"]) return Error(Errors.BadRequest, "no such boss");
                if (!store.BossUnlocked(a, boss)) return Error(Errors.NotNow, "the boss is locked");
                if (a.BossFights.Count >= store.Config("daily_boss_challenge_times"))
                {
                    string[] ticket = req["tickets"] == "1" ? store.UseOne(a, "50010") : null;
                    if (ticket == null) return Error(Errors.Used, "no more boss challenges today");
                    items.Add(new[] { ticket[0], ticket[1] });
                }
                a.BossFights.Add(new[] { req["battle_id"], "2", Store.Now() });
            }
            else if (req["battle_type"] == "rand_task")
            {
                if (!store.Act.RandTasks.Any(t => t[0] == req["battle_id"] && t[1] == req["stageid"])) return Error(Errors.BadRequest, "no such challenge");
                if (a.RandTimes >= store.Config("daily_rand_task_times")) return Error(Errors.Used, "no more random challenges today");
                a.RandTimes++;
            }
            else
            {
                string[] map = store.ActMapOf(req["stageid"]);
                if (map != null)
                {
                    int times;
                    a.ActDaily.TryGetValue(map[0], out times);
                    if (map[5] != "0" && times >= Store.Num(map[5])) return Error(Errors.Used, "no more times today");
                    a.ActDaily[map[0]] = times + 1;
                }
            }
            a.Energy = (Store.Num(a.Energy) - energy).ToString();
            JsonObject o = Ok();
            o["stage_id"] = (string)stage["stage_id"];
            o["monster"] = stage["monster"].DeepClone();
            o["drop"] = stage["drop"].DeepClone();
            o["basic"] = Basic(a);
            if (items.Count > 0) o["item"] = Rows(items);
            return Reply(o);
        }

        // → times (refreshes today), level (1-3, by the player's level), list [[black_id, black_type, buy_type, item_id,
        // amount, price, bought]], products [[id, item_id, amount, buy_type, price]] (the shop tab)
        string Black(Request req, Account a)
        {
            if (a.Black.Count == 0) store.DrawBlack(a);
            JsonObject o = Ok();
            o["times"] = a.BlackTimes.ToString();
            o["level"] = store.BlackLevel(a).ToString();
            o["list"] = Rows(a.Black);
            o["products"] = Rows(store.Act.Products.Where(p => !a.BlackProducts.Contains(p[0])));
            return Reply(o);
        }

        // refreshtype "0" (a refresh card, 50007) or "1" (BlackShopRefresh diamonds by the level) → error "0", basic,
        // list (new goods)
        string BlackRefresh(Request req, Account a)
        {
            if (req["refreshtype"] == "0")
            {
                if (store.UseOne(a, "50007") == null) return Error(Errors.BadRequest, "no refresh card");
            }
            else if (req["refreshtype"] != "1") return Error(Errors.BadRequest, "no such refresh");
            else if (!store.Spend(a, store.BlackRefreshCost(a))) return Error(Errors.NoDiamonds, "not enough magic stones");
            a.BlackTimes++;
            store.DrawBlack(a);
            JsonObject o = OkText();
            o["basic"] = Basic(a);
            o["list"] = Rows(a.Black);
            return Reply(o);
        }

        // black_id, black_type ("0": the shop tab's product id) → basic, pet, item, get_items: the price taken in the good's
        // buy_type (1 coins, 2 magic stones, 4 magic stone debris), the good given; a good is then sold out, a product
        // leaves the shop tab. Refused when sold out or the currency is short.
        string BlackBuy(Request req, Account a)
        {
            string[] product = req["black_type"] == "0" ? store.Act.Products.FirstOrDefault(p => p[0] == req["black_id"]) : null;
            string[] good = product == null ? a.Black.FirstOrDefault(g => g[0] == req["black_id"] && g[1] == req["black_type"])
                : new[] { product[0], "0", product[3], product[1], product[2], product[4], a.BlackProducts.Contains(product[0]) ? "1" : "0" };
            if (good == null) return Error(Errors.BadRequest, "no such good");
            if (good[6] == "1") return Error(Errors.Used, "sold out");
            if (!store.Pay(a, good[2], Store.Num(good[5]))) return Error(Errors.NoDiamonds, "not enough to pay");
            good[6] = "1";
            if (product != null) a.BlackProducts.Add(product[0]);
            return Reply(Rewarded(a, new[] { new Reward { res_id = good[3], amount = good[4] } }, "get_items"));
        }

        #endregion
    }
}