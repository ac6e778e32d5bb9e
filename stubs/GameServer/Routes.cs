// Stand-in for the game's web server: its accounts, its plain catalogues and one answer per mg_url.urlList address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

public partial class GameServer
{
    public class Account
    {
        public string Id, Pass, Email, Name, Country = "KR", LastAttend = "";
        public int Exp, Gold = 1000, Ruby = 100, Wins, Losses, Days;
        public List<string> Skins = new List<string>();
        public Dictionary<string, int> Runes = new Dictionary<string, int>();
        public Dictionary<string, string> Page = new Dictionary<string, string>();
    }

    public class State
    {
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public HashSet<string> Rewarded = new HashSet<string>();
        public string RegDay = "";
        public int RegCount;
    }

    public int RegisterPerDay = 10;
    public static readonly string[] Notices = { "서버 점검 안내", "신규 스킨 출시", "출석 이벤트" };
    // skin code "<champ>_<n>" -> champ, name, gold, ruby
    public static readonly string[][] Skins = {
        new[] { "0_1", "0", "스킨 0-1", "500", "50" }, new[] { "1_1", "1", "스킨 1-1", "1500", "150" },
        new[] { "2_1", "2", "스킨 2-1", "800", "80" }, new[] { "3_1", "3", "스킨 3-1", "1200", "120" },
        new[] { "7_1", "7", "스킨 7-1", "2000", "200" }, new[] { "25_1", "25", "스킨 25-1", "3000", "300" } };
    // rune code "<type>_<x>_<n>" -> gold price; the type is the store tab and the rune-page slot group
    public static readonly Dictionary<string, int> Runes = new Dictionary<string, int> {
        { "0_0_1", 200 }, { "0_0_2", 400 }, { "1_1_1", 200 }, { "1_1_2", 400 }, { "2_2_1", 200 }, { "2_2_2", 400 } };
    public const int Groups = 3, SlotsPerGroup = 3, RankRows = 10;
    public static int AttendGold(int day) => (day % 7 == 6 ? 500 : 100) + 50 * (day / 7);

    static readonly List<string[]> none = new List<string[]>();
    static List<string[]> Row(params string[] v) => new List<string[]> { v };
    static string Day(DateTime t) => t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    List<string[]> Route(string path, Dictionary<string, string> f, string root)
    {
        string F(string k) => D(f.TryGetValue(k, out string v) ? v : null);
        switch (path)
        {
            case "register": return Register(F("i1"), F("i2"), F("i3"), F("i4"), F("i5"));
            case "login":
                {
                    if (F("i1").Trim().Length == 0) return Row("empty_id");
                    if (F("i2").Length == 0) return Row("empty_pass");
                    Account a = Auth(f);
                    return a == null ? Row("not_exist") : Row("", a.Name, a.Country, E(a.Exp), E(a.Gold), E(a.Ruby));
                }
            case "notice": return Notices.Select((t, i) => new[] { t, root + "/notice/" + i }).ToList();
            case "ranking":
                return Data.Accounts.Values.OrderByDescending(a => a.Exp).ThenBy(a => a.Name, StringComparer.Ordinal).Take(RankRows)
                    .Select(a => new[] { a.Name, a.Exp.ToString(CultureInfo.InvariantCulture) }).ToList();
            case "skin_list": return Skins.Select(s => new[] { E(s[1]), E(s[0]), E(s[2]), E(s[3]), E(s[4]) }).ToList();
            case "attend_list": return Enumerable.Range(0, 28).Select(i => new[] { E(AttendGold(i)) }).ToList();
            case "rune_list": return Runes.Where(r => r.Key.Split('_')[0] == F("i1")).Select(r => new[] { E(r.Key), E(r.Value) }).ToList();
        }
        Account acc = Auth(f);
        if (acc == null) return path is "sync_gold" or "sync_skin" or "sync_rune_inven" or "sync_exp" or "sync_score" or "result"
            or "skin_buy" or "attend" or "rune_buy" or "rune_page" or "rune_equip" or "game_check" ? none : null;
        switch (path)
        {
            case "sync_gold": return Row(E(acc.Gold), E(acc.Ruby));
            case "sync_skin": return acc.Skins.Select(s => new[] { E(s) }).ToList();
            case "sync_rune_inven": return acc.Runes.Where(r => r.Value > 0).Select(r => new[] { E(r.Key), E(r.Value) }).ToList();
            case "sync_exp": return Row(E(acc.Exp));
            case "sync_score": return Row(E(acc.Wins), E(acc.Losses));
            case "result": return Result(acc, F("i3"), F("i4"), F("i5"), F("i6"), F("i7"));
            case "skin_buy":
                {
                    string[] s = Skins.FirstOrDefault(k => k[0] == F("i3"));
                    string type = F("i4");
                    if (s == null || (type != "0" && type != "1")) return Row("invalid_value");
                    if (acc.Skins.Contains(s[0])) return Row("exist_skin");
                    int price = int.Parse(type == "0" ? s[3] : s[4]);
                    if (type == "0" && acc.Gold < price) return Row("shortage_gold");
                    if (type == "1" && acc.Ruby < price) return Row("shortage_ruby");
                    if (type == "0") acc.Gold -= price; else acc.Ruby -= price;
                    acc.Skins.Add(s[0]);
                    Save();
                    return Row("buy_complete");
                }
            case "attend":
                {
                    if (acc.LastAttend == Day(DateTime.Now)) return Row("already_attend", E(0), E(acc.Days));
                    int gold = AttendGold(acc.Days % 28);
                    acc.Days++; acc.Gold += gold; acc.LastAttend = Day(DateTime.Now);
                    Save();
                    return Row("attend_complete", E(gold), E(acc.Days));
                }
            case "rune_buy":
                {
                    if (!Runes.TryGetValue(F("i3"), out int price)) return Row("invalid_value");
                    if (acc.Gold < price) return Row("shortage_gold");
                    acc.Gold -= price;
                    acc.Runes[F("i3")] = acc.Runes.GetValueOrDefault(F("i3")) + 1;
                    Save();
                    return Row("buy_complete");
                }
            case "rune_page":
                {
                    List<string> row = new List<string>();
                    for (int g = 0; g < Groups; g++)
                        for (int k = 0; k < SlotsPerGroup; k++)
                            row.Add(acc.Page.TryGetValue(g + "_" + k, out string c) ? E(c) : "");
                    return new List<string[]> { row.ToArray() };
                }
            case "rune_equip":
                {
                    string slot = F("i3"), code = F("i4");
                    Match m = Regex.Match(slot, "^([0-9]+)_([0-9]+)$");
                    if (!m.Success || int.Parse(m.Groups[1].Value) >= Groups || int.Parse(m.Groups[2].Value) >= SlotsPerGroup) return Row("invalid_value");
                    if (!acc.Runes.ContainsKey(code)) return Row("not_exist_1");
                    if (acc.Runes[code] < 1) return Row("not_exist_2");
                    if (code.Split('_')[0] != m.Groups[1].Value) return Row("invalid_value");
                    if (acc.Page.TryGetValue(slot, out string old)) acc.Runes[old]++;
                    acc.Runes[code]--;
                    acc.Page[slot] = code;
                    Save();
                    return Row("equip_complete");
                }
            case "game_check": return Row("");
        }
        return null;
    }

    Account Auth(Dictionary<string, string> f)
    {
        string id = D(f.GetValueOrDefault("i1")), pw = D(f.GetValueOrDefault("i2"));
        return Data.Accounts.TryGetValue(id, out Account a) && a.Pass == pw ? a : null;
    }

    List<string[]> Register(string id, string pw, string pw2, string email, string name)
    {
        if (id.Trim().Length == 0) return Row("empty_id");
        if (pw.Length == 0) return Row("empty_pass");
        if (pw2.Length == 0) return Row("empty_passc");
        if (email.Trim().Length == 0) return Row("empty_email");
        if (name.Trim().Length == 0) return Row("empty_name");
        if (pw != pw2) return Row("differ_pass");
        if (!Regex.IsMatch(name, "^[가-힣ㄱ-ㅎㅏ-ㅣa-zA-Z0-9]+$")) return Row("invalid_name");
        if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Row("invalid_email");
        if (Data.Accounts.ContainsKey(id)) return Row("exist_id");
        if (Data.Accounts.Values.Any(a => a.Name == name)) return Row("exist_name");
        if (Data.RegDay != Day(DateTime.Now)) { Data.RegDay = Day(DateTime.Now); Data.RegCount = 0; }
        if (Data.RegCount >= RegisterPerDay) return Row("not_more_register");
        Data.RegCount++;
        Data.Accounts[id] = new Account { Id = id, Pass = pw, Email = email, Name = name };
        Save();
        return Row("");
    }

    // result 1 win / 2 defeat / 3 draw; exp and gold grow with the minutes played (capped at 60); once per match key
    List<string[]> Result(Account acc, string result, string players, string secs, string champ, string extra)
    {
        string key = string.Join("|", acc.Id, result, players, secs, champ, extra);
        if (Data.Rewarded.Contains(key)) return Row("already_reward", E(0), E(0));
        if (!double.TryParse(secs, NumberStyles.Float, CultureInfo.InvariantCulture, out double s) || s < 0 || double.IsNaN(s)
            || (result != "1" && result != "2" && result != "3")) return Row("invalid_value", E(0), E(0));
        double min = Math.Min(s / 60, 60);
        int exp = (int)(result == "1" ? 60 + 6 * min : result == "2" ? 30 + 3 * min : 45 + 4.5 * min);
        int gold = (int)(result == "1" ? 120 + 12 * min : result == "2" ? 60 + 6 * min : 90 + 9 * min);
        acc.Exp += exp; acc.Gold += gold;
        if (result == "1") acc.Wins++; else if (result == "2") acc.Losses++;
        Data.Rewarded.Add(key);
        Save();
        return Row("", E(exp), E(gold));
    }
}
