// Stand-in for the game server's database: the accounts with each player's record, and the system data, read from data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    // One account and its player's record; rows are string arrays as the client reads them.
    public class Account
    {
        public string UserID;
        public string UserName;
        public string Pwd;
        public string Key = "";
        public string LastSid = "0";
        public string FbID = "";          // the Facebook name bound to the account (/user/bindfacebook)

        // the basic record
        public string Nickname = "";
        public string Sex = "0";
        public string Level = "1";
        public string Exp = "0";
        public string Coins = "1000";
        public string Diamond = "0";
        public string Debris = "0";        // magic stone debris
        public string Energy = "60";
        public string Vip = "0";
        public string Awards = "0";        // awards waiting to be taken (basic's NewBonus)
        public int Newbie;
        public int BuyEnergyTimes;
        public int BuyCoinTimes;
        public string NewerBonus = "0";    // "0": the newbie gift is not taken yet
        public string ChargeMoney = "0";   // payment always answers unpaid, so the first-charge gift stays open
        public string Online = "5";        // minutes of the next online-time bonus
        public List<string> EnergyGet = new List<string>();   // the free-stamina hours ("12", "18") taken today
        public string Day = "";            // the day (yyyyMMdd) the day's counters are of; "" a new account's first day
        public int BagSlots = 50;          // bag places; each expansion adds Store.BagExpansionSlots
        public string SdkUid = "";         // the device account's uid (/user/sdklogin), "" for a named account
        public string SdkName = "";        // the name the SDK gave with it ("guest", "facebook")
        public List<string> Invited = new List<string>();     // the Facebook friends invited
        public int PvpCalls;               // /pvp/match calls since joining the ladder queue (0: not queued)

        public List<string[]> Pets = new List<string[]>();     // [AutoPetID, PetID, level]
        public Dictionary<string, List<string[]>> Teams = new Dictionary<string, List<string[]>>();  // team id → [AutoPetID, order, leader "1"/"0"]
        public List<string[]> Items = new List<string[]>();    // [ItemID, amount]
        public List<string[]> Refits = new List<string[]>();   // [AutoPetID, PartID]
        public List<string[]> Stages = new List<string[]>();   // [stage_id, stars]
        public List<string> StarBonus = new List<string>();    // map ids whose star bonus is taken
        public List<string[]> Raids = new List<string[]>();    // [stage_id, raids today]
        public List<string[]> Tujian = new List<string[]>();   // [PetID, times got]
        public List<string[]> Mails = new List<string[]>();    // [mail_id, title, content, time, read "1"/"0"]
        public List<string[]> Activities = new List<string[]>();   // [id of bonus.json's Activities, progress, taken "1"/"0"]

        // sign-in: seven-day (signed today "1"/"0", days signed) and monthly (signed today, days signed this month)
        public string Signed = "0";
        public string SevenDays = "0";
        public string CountSigned = "0";
        public string MonthDays = "0";

        public int NextAutoID = 1;
        public List<string[]> Tasks = new List<string[]>();   // [AutoTaskID, id of bonus.json's Tasks, progress, taken "1"/"0"]
        public Dictionary<string, string> ShipFetch = new Dictionary<string, string>();   // ship id → the day of its last quick run
        public int UnlockTimes;            // formation seats unlocked (0..3)
        // the arena's wins and fights, and the ladder's points, win streak, wins and fights (the rankings read them)
        public string PveWins = "0";
        public string PveFights = "0";
        public string PvpPoints = "0";
        public string PvpStreak = "0";
        public string PvpWins = "0";
        public string PvpFights = "0";

        // activities: map_id → times today; random challenges fought today; boss challenges today [boss id, status "2", time]
        public Dictionary<string, int> ActDaily = new Dictionary<string, int>();
        public int RandTimes;
        public List<string[]> BossFights = new List<string[]>();
        // the black market: its goods [black_id, black_type, buy_type, item_id, amount, price, bought "1"/"0"] ([] until
        // first opened), refreshes today
        public List<string[]> Black = new List<string[]>();
        public int BlackTimes;
        public List<string> BlackProducts = new List<string>();   // the shop tab's products bought
    }

    // The activity and black-market tables (data/activity.json)
    public class ActData
    {
        public List<string[]> Maps = new List<string[]>();
        public List<string[]> RandTasks = new List<string[]>();
        public int[] BlackLevels = new int[0];
        public Dictionary<string, List<string[]>> BlackGoods = new Dictionary<string, List<string[]>>();
        public int BlackCount;
        public List<string[]> Products = new List<string[]>();
    }

    // A reward of data/bonus.json: res_id keys the system data's ResTable (1 coins, 2 diamonds, 3 energy, 4 magic stone debris, a pet_id
    // that many new pets, anything else that many of the item).
    public class Reward
    {
        public string res_id;
        public string amount;
    }

    public class OnlineReward : Reward
    {
        public string minutes;   // online since the last one was taken
    }

    public class Activity
    {
        public string id;
        public string activity_id;
        public string all;       // the progress that finishes it
        public string went;      // where its "go" button leads (ActivityShowItem.WentToDo)
        public string type;
        public string des;
        public string unit;
        public List<Reward> bonus = new List<Reward>();
    }

    // The rewards the server gives (data/bonus.json); the client learns them only from the replies.
    public class Bonus
    {
        public List<Reward> NewbieGift = new List<Reward>();
        public List<OnlineReward> Online = new List<OnlineReward>();   // the day's online-time rewards, by minutes
        public string FreeEnergy = "0";                                // energy of the 12 h / 18 h gift
        public List<Activity> Activities = new List<Activity>();
        public string[] ActivityInfo = new string[0];                  // [a, b], shown as "a:b"
        public List<Task> Tasks = new List<Task>();
    }

    // A task of the award panel: done when the progress reaches the last number of target ("5,10,15": 15)
    public class Task
    {
        public string id;
        public string type;      // 1 task, 2 activity, 3 daily, 4 achievement, 5 collect
        public string name;
        public string desc;
        public string target;
        public List<Reward> bonus = new List<Reward>();

        public bool Done(string progress) { return Store.Num(progress) >= Store.Num(target.Split(',').Last()); }
    }

    public class Store
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonDocumentOptions DocOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        public const int BagExpansionSlots = 5;

        public readonly List<Account> Accounts;
        public readonly Bonus Bonus;
        public readonly ActData Act;
        // the system data, one table a line as /system/config serves it
        public readonly List<string> SystemLines = new List<string>();
        readonly Dictionary<string, JsonObject> tables = new Dictionary<string, JsonObject>();
        // gender "1"/"2" → the names /nickname act=rand draws from
        readonly Dictionary<string, List<string>> nicknames;
        readonly Random random = new Random();
        readonly Func<DateTime> clock;
        int nextUserID = 100001;
        int nextPvpID = 1;

        // clock: the server's local time (the day's counters turn over with its date)
        public Store(Func<DateTime> clock)
        {
            this.clock = clock;
            Accounts = JsonSerializer.Deserialize<List<Account>>(Read("accounts.json"), Options);
            Bonus = JsonSerializer.Deserialize<Bonus>(Read("bonus.json"), Options);
            Act = JsonSerializer.Deserialize<ActData>(Read("activity.json"), Options);
            // an open_time "+N": N seconds after the server starts
            foreach (string[] m in Act.Maps)
                if (m[7].StartsWith("+")) m[7] = clock().AddSeconds(int.Parse(m[7].Substring(1))).ToString("HH:mm:ss");
            nicknames = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(Read("nicknames.json"), Options);
            foreach (JsonNode table in JsonNode.Parse(Read("system.json"), null, DocOptions).AsArray())
            {
                tables[(string)table["table"]] = table.AsObject();
                SystemLines.Add(table.ToJsonString(WriteOptions));
            }
            // StageList: StageTable's stages keyed by stage_id (SystemConfig.StageList), served as a table of its own
            JsonObject stageList = tables["StageTable"].DeepClone().AsObject();
            stageList["table"] = "StageList";
            stageList["key"] = "stage_id";
            stageList.Remove("group");
            SystemLines.Add(stageList.ToJsonString(WriteOptions));
            foreach (Account a in Accounts)
            {
                nextUserID = Math.Max(nextUserID, int.Parse(a.UserID) + 1);
                if (a.Day == "") a.Day = Today();   // the accounts of accounts.json start with today's state as written
            }
        }

        static string Read(string name)
        {
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "data", name));
        }

        public Account ByName(string name) { return Accounts.FirstOrDefault(a => a.UserName == name); }

        public Account ById(string id) { return id == null ? null : Accounts.FirstOrDefault(a => a.UserID == id); }

        public Account BySdkUid(string uid) { return Accounts.FirstOrDefault(a => a.SdkUid == uid); }

        // A new account: no sex, no pets, newbie_state 0, a welcome mail. An empty name is a guest, named after its id.
        public Account Register(string name, string pwd)
        {
            var a = new Account { UserID = (nextUserID++).ToString() };
            a.UserName = string.IsNullOrEmpty(name) ? "guest" + a.UserID : name;
            a.Pwd = string.IsNullOrEmpty(name) ? RandomText(8) : pwd;
            a.Mails.Add(new[] { "1", "Welcome", "Welcome aboard, commander!", Now(), "0" });
            Accounts.Add(a);
            return a;
        }

        public string RandomText(int length)
        {
            const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
            return new string(Enumerable.Range(0, length).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        }

        public static string Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(); }

        // the untaken names for a gender, shuffled
        public List<string> FreeNames(string gender)
        {
            List<string> names;
            if (!nicknames.TryGetValue(gender ?? "", out names)) return new List<string>();
            return names.Where(n => !Accounts.Any(a => a.Nickname == n)).OrderBy(_ => random.Next()).ToList();
        }

        // the rows of a system table
        public JsonArray Rows(string table) { return tables[table]["rows"].AsArray(); }

        // a captain row [petID, level, modelPetID] by its 1-based place in SelectCaptainList
        public string[] Captain(string select)
        {
            int i;
            JsonArray rows = Rows("SelectCaptainList");
            if (!int.TryParse(select, out i) || i < 1 || i > rows.Count) return null;
            return rows[i - 1].AsArray().Select(v => (string)v).ToArray();
        }

        public JsonObject Stage(string stageId)
        {
            return Rows("StageTable").Select(r => r.AsObject()).FirstOrDefault(r => (string)r["stage_id"] == stageId);
        }

        public int MaxEnergy(string level)
        {
            JsonNode row = Rows("PlayerLevelTable").FirstOrDefault(r => (string)r["user_level"] == level);
            return row == null ? 0 : int.Parse((string)row["MaxEnergy"]);
        }

        public string EnergyAutoAddTimes() { return (string)Rows("ConfigInfo")[0]["energy_auto_add_times"]; }

        // a number of the system data's ConfigInfo / ChargesInfo (the prices the client shows)
        public int Config(string field) { return int.Parse((string)Rows("ConfigInfo")[0][field]); }

        public int Charge(string field) { return int.Parse((string)Rows("ChargesInfo")[0][field]); }

        #region the day

        public string Today() { return clock().ToString("yyyyMMdd"); }

        public int Hour() { return clock().Hour; }

        // On the first request of a new day: the day's buys, free stamina, raids and sign-ins start again, and the
        // online-time rewards from the first.
        public void TurnDay(Account a)
        {
            string today = Today();
            if (a.Day == today) return;
            a.Day = today;
            a.BuyCoinTimes = 0;
            a.BuyEnergyTimes = 0;
            a.EnergyGet.Clear();
            a.Raids.Clear();
            a.Signed = "0";
            a.CountSigned = "0";
            a.Online = Bonus.Online.Count > 0 ? Bonus.Online[0].minutes : "0";
            a.ActDaily.Clear();
            a.RandTimes = 0;
            a.BossFights.Clear();
            a.BlackTimes = 0;
        }

        #endregion

        #region rewards and purchases

        public static int Num(string s) { return int.Parse(s); }

        // Takes diamonds; false (nothing taken) when the account has fewer.
        public bool Spend(Account a, int diamonds)
        {
            if (Num(a.Diamond) < diamonds) return false;
            a.Diamond = (Num(a.Diamond) - diamonds).ToString();
            return true;
        }

        // Takes a price in a currency (1 coins, 2 diamonds, 4 magic stone debris); false (nothing taken) when the account has less.
        public bool Pay(Account a, string currency, int price)
        {
            if (currency == "2") return Spend(a, price);
            if (currency == "1" && Num(a.Coins) >= price) a.Coins = (Num(a.Coins) - price).ToString();
            else if (currency == "4" && Num(a.Debris) >= price) a.Debris = (Num(a.Debris) - price).ToString();
            else return false;
            return true;
        }

        // Gives a reward; a new pet row goes to pets ([AutoPetID, PetID, level]), an item's row with its new amount
        // to items ([ItemID, amount]).
        public void Give(Account a, Reward r, List<string[]> pets, List<string[]> items)
        {
            int amount = Num(r.amount);
            switch (r.res_id)
            {
                case "1": a.Coins = (Num(a.Coins) + amount).ToString(); return;
                case "2": a.Diamond = (Num(a.Diamond) + amount).ToString(); return;
                case "3": a.Energy = (Num(a.Energy) + amount).ToString(); return;
                case "4": a.Debris = (Num(a.Debris) + amount).ToString(); return;
            }
            if (Rows("PetTable").Any(p => (string)p["pet_id"] == r.res_id))
            {
                for (int i = 0; i < amount; i++)
                {
                    string[] pet = { (a.NextAutoID++).ToString(), r.res_id, "1" };
                    a.Pets.Add(pet);
                    pets.Add(pet);
                }
                string[] got = a.Tujian.FirstOrDefault(t => t[0] == r.res_id);
                if (got == null) a.Tujian.Add(new[] { r.res_id, amount.ToString() });
                else got[1] = (Num(got[1]) + amount).ToString();
                return;
            }
            string[] item = a.Items.FirstOrDefault(t => t[0] == r.res_id);
            if (item == null) a.Items.Add(item = new[] { r.res_id, "0" });
            item[1] = (Num(item[1]) + amount).ToString();
            items.RemoveAll(t => t[0] == item[0]);
            items.Add(new[] { item[0], item[1] });
        }

        public Activity ActivityOf(string id) { return Bonus.Activities.FirstOrDefault(x => x.id == id); }

        // "1" when one of the account's activities is finished and its reward not taken (basic's activity bonus)
        public string ActivityBonus(Account a)
        {
            return a.Activities.Any(x => x[2] == "0" && ActivityOf(x[0]) != null && Num(x[1]) >= Num(ActivityOf(x[0]).all)) ? "1" : "0";
        }

        #endregion

        #region the ladder

        public int NextPvpID() { return nextPvpID++; }

        // The ladder opponent: another player with a team "1" of pets.
        public Account Opponent(Account a)
        {
            return Accounts.FirstOrDefault(x => x != a && x.Teams.ContainsKey("1") && x.Teams["1"].Count > 0);
        }

        #endregion

        #region the rankings

        // a pet's fight as the library shows it: hp + attack at its level, each a * lv * lv + b * lv + c of PetTable
        public int Fight(string[] pet)
        {
            JsonNode p = Rows("PetTable").First(r => (string)r["pet_id"] == pet[1]);
            float lv = float.Parse(pet[2], System.Globalization.CultureInfo.InvariantCulture);
            return Factor(p, "hp", lv) + Factor(p, "attack", lv);
        }

        static int Factor(JsonNode p, string name, float lv)
        {
            Func<string, float> f = k => float.Parse((string)p[name + "_factor_" + k], System.Globalization.CultureInfo.InvariantCulture);
            return (int)(f("a") * lv * lv + f("b") * lv + f("c"));
        }

        public int Stars(string petId)
        {
            return Num((string)Rows("PetTable").First(r => (string)r["pet_id"] == petId)["pet_star"]);
        }

        // the account's cleared stages on the worlds of a map_type ("1" the normal maps, "6" the expedition)
        public List<string[]> StagesOf(Account a, string mapType)
        {
            var maps = Rows("WorldTable").Where(w => (string)w["map_type"] == mapType).Select(w => (string)w["map_id"]).ToList();
            return a.Stages.Where(s => maps.Contains((string)Stage(s[0])["map_id"])).ToList();
        }

        #endregion

        #region activities and the black market

        // the activity map of a stage, null when it is no activity's
        public string[] ActMapOf(string stageId)
        {
            JsonObject stage = Stage(stageId);
            return stage == null ? null : Act.Maps.FirstOrDefault(m => m[0] == (string)stage["map_id"]);
        }

        public bool BossUnlocked(Account a, JsonObject boss)
        {
            string param = (string)boss["Unlick_param"];
            return (string)boss["Unlock_Type"] == "1" ? Num(a.Level) >= Num(param) : a.Stages.Any(s => s[0] == param);
        }

        // the black market's level (1-3) by the player's level
        public int BlackLevel(Account a)
        {
            return Math.Max(1, Act.BlackLevels.Count(l => Num(a.Level) >= l));
        }

        // new goods: BlackCount of each black_type up to the market's level, drawn from BlackGoods
        public void DrawBlack(Account a)
        {
            a.Black.Clear();
            for (int type = 1; type <= BlackLevel(a); type++)
                foreach (string[] g in Act.BlackGoods[type.ToString()].OrderBy(_ => random.Next()).Take(Act.BlackCount))
                    a.Black.Add(new[] { (a.Black.Count + 1).ToString(), type.ToString(), g[2], g[0], g[1], g[3], "0" });
        }

        // takes one of the account's item; its row [ItemID, amount now], null when it has none
        public string[] UseOne(Account a, string itemId)
        {
            string[] item = a.Items.FirstOrDefault(i => i[0] == itemId);
            if (item == null || Num(item[1]) <= 0) return null;
            item[1] = (Num(item[1]) - 1).ToString();
            return item;
        }

        public int BlackRefreshCost(Account a)
        {
            return Num((string)Rows("ChargesInfo")[0]["BlackShopRefresh"][BlackLevel(a) - 1]);
        }

        #endregion
    }
}