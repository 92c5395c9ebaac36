// Stand-in for the game server's API: the routes the client posts to, answered from the posted fields and the Store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    // Every reply is a JSON object with "error": 0 on success, else one of these with a "msg".
    // (4 is the client's own "no network"; it never comes from here.)
    public static class Errors
    {
        public const int WrongPassword = 1;   // /user/login: no such account or a wrong password
        public const int NameTaken = 2;       // /user/register: the name is taken
        public const int UnknownUser = 3;     // /client/...: no such userid (or /serversel: a wrong key)
        public const int BadNickname = 5;     // /client/user/nickname: empty or taken
        public const int BadRequest = 6;      // a field missing or out of range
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
        readonly Store store = new Store();

        Routes(Server server) { this.server = server; }

        public static void Register(Server server)
        {
            var r = new Routes(server);
            server.Route("/user/login", r.Login);
            server.Route("/user/register", r.Register);
            server.Route("/client/user/serversel", r.ServerSel);
            server.Route("/client/user/basic", r.Client(r.BasicRoute));
            server.Route("/client/user/pet", r.Client(r.Pet));
            server.Route("/client/user/item", r.Client(r.Item));
            server.Route("/client/user/petrefit", r.Client(r.PetRefit));
            server.Route("/client/user/stage", r.Client(r.Stage));
            server.Route("/client/user/tujian", r.Client(r.Tujian));
            server.Route("/client/user/mail", r.Client(r.Mail));
            server.Route("/client/user/nickname", r.Client(r.Nickname));
            server.Route("/client/user/gender", r.Client(r.Gender));
            server.Route("/client/user/choose", r.Client(r.Choose));
            server.Route("/client/user/newbie", r.Client(r.Newbie));
            server.Route("/client/activity/signinfo", r.Client(r.SignInfo));
            server.Route("/client/stage/entry", r.Client(r.Entry));
            server.Route("/system/config", r.SystemConfig);
            server.Route("/system/news", r.News);
            // blank asset bundles for NetworkResources
            foreach (string bundle in new[] { "/res1/Music.assetbundle", "/res1/Model.assetbundle", "/res2/Scenes.unity3d" })
                server.Route(bundle, _ => "");
        }

        #region replies

        static string Reply(JsonObject o) { return o.ToJsonString(Write); }

        static JsonObject Ok() { return new JsonObject { ["error"] = 0 }; }

        static string Error(int code, string msg) { return Reply(new JsonObject { ["error"] = code, ["msg"] = msg }); }

        static JsonArray Row(IEnumerable<string> row) { return new JsonArray(row.Select(v => (JsonNode)JsonValue.Create(v)).ToArray()); }

        static JsonArray Rows(IEnumerable<string[]> rows) { return new JsonArray(rows.Select(r => (JsonNode)Row(r)).ToArray()); }

        // A /client/... route: the handler gets the account of the posted userid; an unknown one is refused.
        Func<Request, string> Client(Func<Request, Account, string> handler)
        {
            return req =>
            {
                Account a = store.ById(req["userid"]);
                return a == null ? Error(Errors.UnknownUser, "user info verification failed") : handler(req, a);
            };
        }

        JsonArray ServerList()
        {
            return Rows(Servers.Select(s => s.Concat(new[] { server.Url }).ToArray()));
        }

        // [0 user_id, 1 nickname, 2 sex, 3 user_level, 4 current_exp, 5 user_coins, 6 user_diamond, 7 energy,
        //  8 energy_update_time (seconds to the next point, 0 when full), 9 vip_level, 10 awards to take, 11 unread mails,
        //  12 activity bonus "1"/"0"]
        JsonArray Basic(Account a)
        {
            bool full = int.Parse(a.Energy) >= store.MaxEnergy(a.Level);
            return Row(new[]
            {
                a.UserID, a.Nickname, a.Sex, a.Level, a.Exp, a.Coins, a.Diamond, a.Energy,
                full ? "0" : store.EnergyAutoAddTimes(), a.Vip, "0",
                a.Mails.Count(m => m[4] == "0").ToString(), "0"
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

        // list [[ItemID, amount]]
        string Item(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Items);
            return Reply(o);
        }

        // list [[AutoPetID, PartID]]
        string PetRefit(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Refits);
            return Reply(o);
        }

        // list [[stage_id, stars]], bonus [map_id] (star bonuses taken)
        string Stage(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Stages);
            o["bonus"] = Row(a.StarBonus);
            return Reply(o);
        }

        // list [[PetID, times got]]
        string Tujian(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Tujian);
            return Reply(o);
        }

        // list [[mail_id, title, content, time, read]]
        string Mail(Request req, Account a)
        {
            JsonObject o = Ok();
            o["list"] = Rows(a.Mails);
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

        // stageid → stage_id, monster [[wave, petID, level]], drop [[item, amount]] from the stage's system data
        string Entry(Request req, Account a)
        {
            JsonObject stage = store.Stage(req["stageid"]);
            if (stage == null) return Error(Errors.BadRequest, "no such stage");
            JsonObject o = Ok();
            o["stage_id"] = (string)stage["stage_id"];
            o["monster"] = stage["monster"].DeepClone();
            o["drop"] = stage["drop"].DeepClone();
            return Reply(o);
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
    }
}
