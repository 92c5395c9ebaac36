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
        public string FbID = "";

        // the basic record
        public string Nickname = "";
        public string Sex = "0";
        public string Level = "1";
        public string Exp = "0";
        public string Coins = "1000";
        public string Diamond = "0";
        public string Energy = "60";
        public string Vip = "0";
        public int Newbie;
        public int BuyEnergyTimes;
        public int BuyCoinTimes;
        public string NewerBonus = "0";    // "0": the newbie gift is not taken yet
        public string ChargeMoney = "0";   // payment always answers unpaid, so the first-charge gift stays open
        public string Online = "5";        // minutes of the next online-time bonus
        public List<string> EnergyGet = new List<string>();   // the free-stamina hours ("12", "18") taken today

        public List<string[]> Pets = new List<string[]>();     // [AutoPetID, PetID, level]
        public Dictionary<string, List<string[]>> Teams = new Dictionary<string, List<string[]>>();  // team id → [AutoPetID, order, leader "1"/"0"]
        public List<string[]> Items = new List<string[]>();    // [ItemID, amount]
        public List<string[]> Refits = new List<string[]>();   // [AutoPetID, PartID]
        public List<string[]> Stages = new List<string[]>();   // [stage_id, stars]
        public List<string> StarBonus = new List<string>();    // map ids whose star bonus is taken
        public List<string[]> Raids = new List<string[]>();    // [stage_id, raids today]
        public List<string[]> Tujian = new List<string[]>();   // [PetID, times got]
        public List<string[]> Mails = new List<string[]>();    // [mail_id, title, content, time, read "1"/"0"]

        // sign-in: seven-day (signed today "1"/"0", days signed) and monthly (signed today, days signed this month)
        public string Signed = "0";
        public string SevenDays = "0";
        public string CountSigned = "0";
        public string MonthDays = "0";

        public int NextAutoID = 1;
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

        public readonly List<Account> Accounts;
        // the system data, one table a line as /system/config serves it
        public readonly List<string> SystemLines = new List<string>();
        readonly Dictionary<string, JsonObject> tables = new Dictionary<string, JsonObject>();
        // gender "1"/"2" → the names /nickname act=rand draws from
        readonly Dictionary<string, List<string>> nicknames;
        readonly Random random = new Random();
        int nextUserID = 100001;

        public Store()
        {
            Accounts = JsonSerializer.Deserialize<List<Account>>(Read("accounts.json"), Options);
            nicknames = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(Read("nicknames.json"), Options);
            foreach (JsonNode table in JsonNode.Parse(Read("system.json"), null, DocOptions).AsArray())
            {
                tables[(string)table["table"]] = table.AsObject();
                SystemLines.Add(table.ToJsonString(WriteOptions));
            }
            foreach (Account a in Accounts) nextUserID = Math.Max(nextUserID, int.Parse(a.UserID) + 1);
        }

        static string Read(string name)
        {
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "data", name));
        }

        public Account ByName(string name) { return Accounts.FirstOrDefault(a => a.UserName == name); }

        public Account ById(string id) { return id == null ? null : Accounts.FirstOrDefault(a => a.UserID == id); }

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
    }
}
