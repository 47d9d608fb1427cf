// Stand-in replacement for the UpLive app's servers: the in-memory data they answer from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UpLive.Server
{
    /// <summary>
    /// Tables of rows keyed by the app's table names (usr_user, sal_sale, ...), each row a JsonObject
    /// with the app's field names, loaded from seed.json and kept in memory. Each table has a version
    /// that rises whenever its data changes (Touch). Callers that change data while the server runs
    /// should hold <see cref="Sync"/>; the server's handlers do.
    /// </summary>
    public sealed class DataStore
    {
        public const int Promoter = 1, Supervisor = 2, Manager = 3;
        public const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        readonly Dictionary<string, List<JsonObject>> tables = new Dictionary<string, List<JsonObject>>();
        readonly Dictionary<string, int> versions = new Dictionary<string, int>();
        readonly Dictionary<string, int> reportIds = new Dictionary<string, int>();

        public object Sync { get; } = new object();

        /// <summary>The day the data was laid out from (seed dates are relative to it).</summary>
        public DateTime SeedDay { get; }

        public static DataStore Load(string seedPath = null)
        {
            var dir = Path.GetDirectoryName(typeof(DataStore).Assembly.Location) ?? AppContext.BaseDirectory;
            seedPath ??= Path.Combine(dir, "seed.json");
            if (File.Exists(seedPath))
                return new DataStore(File.ReadAllText(seedPath), DateTime.Now);
            using var stream = typeof(DataStore).Assembly.GetManifestResourceStream("seed.json")
                ?? throw new FileNotFoundException("seed.json not found", seedPath);
            return new DataStore(new StreamReader(stream).ReadToEnd(), DateTime.Now);
        }

        public DataStore(string seedJson, DateTime now)
        {
            SeedDay = now.Date;
            var month = new DateTime(now.Year, now.Month, 1);
            foreach (var (name, rows) in JsonNode.Parse(seedJson).AsObject())
            {
                if (name.StartsWith("_")) continue;
                tables[name] = rows.AsArray().Select(r => r.DeepClone().AsObject()).ToList();
                versions[name] = 1;
            }

            tables["slg_sales_goal"] = Table("slg_sales_goal").Select(g => new JsonObject
            {
                ["slg_id"] = I(g, "slg_id"), ["slg_year"] = month.AddMonths(I(g, "month")).Year,
                ["slg_month"] = month.AddMonths(I(g, "month")).Month, ["cty_id"] = I(g, "cty_id"),
                ["prd_id"] = I(g, "prd_id"), ["slg_value"] = I(g, "slg_value")
            }).ToList();
            foreach (var h in Table("hly_holyday"))
                h["hly_year"] ??= now.Year;

            var seedSales = Table("sal_sale").ToList();
            Table("sal_sale").Clear();
            foreach (var s in seedSales)
            {
                var day = S(s, "when") switch
                {
                    "today" => SeedDay,
                    "month" => new[] { SeedDay.AddDays(-I(s, "days_ago")), month }.Max(),
                    "last" => month.AddMonths(-1).AddDays(Math.Min(I(s, "day"), DateTime.DaysInMonth(month.AddMonths(-1).Year, month.AddMonths(-1).Month)) - 1),
                    var w => throw new InvalidDataException("sal_sale.when: " + w)
                };
                var link = Table("spv_supervisor").First(l => I(l, "usr_promoter") == I(s, "usr_id"));
                StoreSale(I(s, "usr_id"), I(link, "usr_supervisor"), I(link, "stn_id"), I(s, "sbp_id"), I(s, "vlr_id"),
                    I(s, "sal_ddd"), S(s, "sal_number"), day, day.AddHours(9));
            }

            var seedLocations = Table("lct_location").ToList();
            Table("lct_location").Clear();
            foreach (var l in seedLocations)
                StoreLocation(I(l, "usr_id"), D(l, "lct_latitude"), D(l, "lct_longitude"), now.AddMinutes(-I(l, "minutes_ago")));
            foreach (var name in tables.Keys) versions[name] = 1;
        }

        // ---- tables and versions ----

        public IEnumerable<string> TableNames => tables.Keys;

        public List<JsonObject> Table(string name)
        {
            lock (Sync)
            {
                if (!tables.TryGetValue(name, out var rows))
                {
                    tables[name] = rows = new List<JsonObject>();
                    versions[name] = 1;
                }
                return rows;
            }
        }

        public int Version(string name)
        {
            lock (Sync) return versions.TryGetValue(name, out var v) ? v : 0;
        }

        /// <summary>Marks a table as changed: its version rises by one.</summary>
        public void Touch(string name)
        {
            lock (Sync) versions[name] = Version(name) + 1;
        }

        /// <summary>Sets one field of the row with that id and raises the table's version.</summary>
        public void Set(string table, int id, string field, JsonNode value)
        {
            lock (Sync)
            {
                var row = Find(table, id) ?? throw new KeyNotFoundException($"{table} {id}");
                row[field] = value;
                Touch(table);
            }
        }

        /// <summary>Adds a row (its id is given when missing) and raises the table's version.</summary>
        public JsonObject Add(string table, JsonObject row)
        {
            lock (Sync)
            {
                row[KeyOf(table)] ??= NextId(table);
                Table(table).Add(row);
                Touch(table);
                return row;
            }
        }

        public static string KeyOf(string table) => table.Substring(0, 3) + "_id";

        public JsonObject Find(string table, int id) => Table(table).FirstOrDefault(r => I(r, KeyOf(table)) == id);

        int NextId(string table) => Table(table).Select(r => I(r, KeyOf(table))).DefaultIfEmpty(0).Max() + 1;

        // ---- field readers ----

        public static int? N(JsonNode row, string field)
        {
            var v = row?[field];
            if (v == null) return null;
            if (v is JsonValue jv && jv.TryGetValue(out int i)) return i;
            return int.TryParse(v.ToString(), NumberStyles.Integer, Inv, out i) ? i : null;
        }

        public static int I(JsonNode row, string field) => N(row, field) ?? 0;

        public static string S(JsonNode row, string field) => row?[field] is JsonValue v && v.TryGetValue(out string s) ? s : row?[field]?.ToString();

        public static double D(JsonNode row, string field) =>
            double.TryParse(row?[field]?.ToString(), NumberStyles.Float, Inv, out var d) ? d : 0;

        /// <summary>A date field; a text with an offset is turned into this machine's local time.</summary>
        public static DateTime? Date(JsonNode row, string field) =>
            DateTime.TryParse(S(row, field), Inv, DateTimeStyles.None, out var d) ? d : null;

        // ---- relations ----

        public JsonObject User(int id) => Find("usr_user", id);

        /// <summary>prm_id of the user, 0 when the user is unknown.</summary>
        public int Permission(int userId) => I(User(userId), "prm_id");

        public string Name(int userId) => S(User(userId), "usr_name");

        public JsonObject CityOfStation(int stationId) =>
            Find("cty_city", I(Find("are_area", I(Find("stn_station", stationId), "are_id")), "cty_id"));

        public int RegionOfStation(int stationId) => I(Find("sta_state", I(CityOfStation(stationId), "sta_id")), "reg_id");

        public JsonObject CityOfDdd(int ddd) => Table("cty_city").FirstOrDefault(c => I(c, "cty_ddd") == ddd);

        public int ProductOf(int subproductId) => I(Find("sbp_subproduct", subproductId), "prd_id");

        /// <summary>CONTROL, PREPAID or RECHARGE: the category of the subproduct's product.</summary>
        public string Category(int subproductId) => S(Find("prd_product", ProductOf(subproductId)), "prd_category");

        public static DateTime SaleDate(JsonObject sale) => Date(sale, "sal_date") ?? DateTime.MinValue;

        // ---- scope of a user (promoter: himself; supervisor: his promoters and sales; manager: all) ----

        public List<int> UsersWith(int permission) =>
            Table("usr_user").Where(u => I(u, "prm_id") == permission).Select(u => I(u, "usr_id")).ToList();

        public List<int> PromotersInScope(int userId) => Permission(userId) switch
        {
            Promoter => new List<int> { userId },
            Supervisor => Table("spv_supervisor").Where(l => I(l, "usr_supervisor") == userId)
                .Select(l => I(l, "usr_promoter")).Distinct().ToList(),
            Manager => UsersWith(Promoter),
            _ => new List<int>()
        };

        public List<int> SupervisorsInScope(int userId) => Permission(userId) switch
        {
            Promoter => Table("spv_supervisor").Where(l => I(l, "usr_promoter") == userId)
                .Select(l => I(l, "usr_supervisor")).Distinct().ToList(),
            Supervisor => new List<int> { userId },
            Manager => UsersWith(Supervisor),
            _ => new List<int>()
        };

        public List<JsonObject> SalesInScope(int userId)
        {
            var permission = Permission(userId);
            return Table("sal_sale").Where(s => permission == Manager
                || permission == Supervisor && I(s, "usr_supervisor") == userId
                || permission == Promoter && I(s, "usr_id") == userId).ToList();
        }

        /// <summary>spv_supervisor links the user sees: his own, his promoters', or all for a manager.</summary>
        public List<JsonObject> LinksInScope(int userId)
        {
            var permission = Permission(userId);
            return Table("spv_supervisor").Where(l => permission == Manager
                || permission == Supervisor && I(l, "usr_supervisor") == userId
                || permission == Promoter && I(l, "usr_promoter") == userId).ToList();
        }

        // ---- answers ----

        public JsonObject CheckLogin(string login, string pin) =>
            string.IsNullOrEmpty(login) || string.IsNullOrEmpty(pin) ? null :
            Table("usr_user").FirstOrDefault(u => string.Equals(S(u, "usr_login"), login.Trim(), StringComparison.OrdinalIgnoreCase)
                                               && S(u, "usr_password") == pin);

        /// <summary>Sales matching every filter (0 = any; a null date = no bound; dates inclusive).</summary>
        public List<JsonObject> FindSales(int region, int ddd, int supervisor, int promoter, int product, int valueRange,
            DateTime? from, DateTime? to) =>
            Table("sal_sale").Where(s =>
                (region == 0 || RegionOfStation(I(s, "stn_id")) == region) &&
                (ddd == 0 || I(s, "sal_ddd") == ddd) &&
                (supervisor == 0 || I(s, "usr_supervisor") == supervisor) &&
                (promoter == 0 || I(s, "usr_id") == promoter) &&
                (product == 0 || ProductOf(I(s, "sbp_id")) == product) &&
                (valueRange == 0 || I(s, "vlr_id") == valueRange) &&
                (from == null || SaleDate(s) >= from.Value.Date) &&
                (to == null || SaleDate(s) <= to.Value.Date)).ToList();

        public List<JsonObject> TodaySales(int userId) => SalesInScope(userId).Where(s => SaleDate(s) == DateTime.Today).ToList();

        /// <summary>Promoters in the user's scope with no sale dated today, by name.</summary>
        public List<int> PromotersWithoutSaleToday(int userId) =>
            PromotersInScope(userId)
                .Where(p => !Table("sal_sale").Any(s => I(s, "usr_id") == p && SaleDate(s) == DateTime.Today))
                .OrderBy(Name, StringComparer.Ordinal).ToList();

        /// <summary>
        /// One entry per promoter (or supervisor) in scope, zeros included: counts of the scoped
        /// sales of that month, in total and by category; highest total first, then by name.
        /// </summary>
        public List<(int Id, int Total, int Control, int Recharge, int PrePaid)> Ranking(int userId, int year, int month, bool supervisors)
        {
            var field = supervisors ? "usr_supervisor" : "usr_id";
            var sales = SalesInScope(userId).Where(s => I(s, "sal_year") == year && I(s, "sal_month") == month).ToList();
            return (supervisors ? SupervisorsInScope(userId) : PromotersInScope(userId)).Select(p =>
            {
                var mine = sales.Where(s => I(s, field) == p).ToList();
                int Count(string category) => mine.Count(s => Category(I(s, "sbp_id")) == category);
                return (Id: p, Total: mine.Count, Control: Count("CONTROL"), Recharge: Count("RECHARGE"), PrePaid: Count("PREPAID"));
            }).OrderByDescending(r => r.Total).ThenBy(r => Name(r.Id), StringComparer.Ordinal).ToList();
        }

        /// <summary>The latest location of each promoter in scope that has one.</summary>
        public List<JsonObject> LatestLocations(int userId) =>
            PromotersInScope(userId)
                .Select(p => Table("lct_location").Where(l => I(l, "usr_id") == p)
                    .OrderBy(l => Date(l, "lct_timestamp")).ThenBy(l => I(l, "lct_id")).LastOrDefault())
                .Where(l => l != null).ToList();

        public JsonObject StoreLocation(int userId, double latitude, double longitude, DateTime when) =>
            Add("lct_location", new JsonObject
            {
                ["lct_id"] = NextId("lct_location"), ["usr_id"] = userId, ["lct_latitude"] = latitude,
                ["lct_longitude"] = longitude, ["lct_timestamp"] = when.ToString(DateFormat, Inv)
            });

        /// <summary>
        /// Checks one sale as the app posts it (sal_sale fields; sal_timestamp = the chosen date) and
        /// stores it when valid. Returns the AppSaleResult code: 1 stored; -4 the line already has a
        /// CONTROL sale (new CONTROL); -3 the line already has a PREPAID sale (new PREPAID); -2 new
        /// PREPAID on a line with a RECHARGE sale; 0 invalid (unknown or inactive ids, DDD unknown,
        /// number not the 8 or 9 digits of the DDD's city, date outside first day of last month..today).
        /// </summary>
        public int PostSale(JsonNode sale)
        {
            lock (Sync)
            {
                int promoter = I(sale, "usr_id"), supervisor = I(sale, "usr_supervisor"), station = I(sale, "stn_id"),
                    subproduct = I(sale, "sbp_id"), range = I(sale, "vlr_id"), ddd = I(sale, "sal_ddd");
                var number = S(sale, "sal_number") ?? "";
                var date = Date(sale, "sal_timestamp")?.Date;
                var city = CityOfDdd(ddd);
                var valueRange = Find("vlr_value_range", range);
                var firstAllowed = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                bool valid = Permission(promoter) == Promoter && Permission(supervisor) == Supervisor
                    && Find("stn_station", station) != null && Find("sbp_subproduct", subproduct) != null
                    && I(valueRange, "vlr_state") == 1 && I(valueRange, "prd_id") == ProductOf(subproduct)
                    && city != null && number.All(char.IsAsciiDigit) && number.Length == (I(city, "cty_has_nine_digits") == 1 ? 9 : 8)
                    && date >= firstAllowed && date <= DateTime.Today;
                if (!valid) return 0;

                var category = Category(subproduct);
                var onLine = Table("sal_sale").Where(s => I(s, "sal_ddd") == ddd && S(s, "sal_number") == number)
                    .Select(s => Category(I(s, "sbp_id"))).ToList();
                if (category == "CONTROL" && onLine.Contains("CONTROL")) return -4;
                if (category == "PREPAID" && onLine.Contains("PREPAID")) return -3;
                if (category == "PREPAID" && onLine.Contains("RECHARGE")) return -2;
                StoreSale(promoter, supervisor, station, subproduct, range, ddd, number, date.Value, DateTime.Now);
                return 1;
            }
        }

        JsonObject StoreSale(int promoter, int supervisor, int station, int subproduct, int range, int ddd, string number,
            DateTime date, DateTime stamp)
        {
            var sale = Add("sal_sale", new JsonObject
            {
                ["sal_id"] = NextId("sal_sale"), ["usr_id"] = promoter, ["usr_supervisor"] = supervisor, ["stn_id"] = station,
                ["sbp_id"] = subproduct, ["vlr_id"] = range, ["sal_ddd"] = ddd, ["sal_number"] = number,
                ["sal_date"] = date.Date.ToString(DateFormat, Inv), ["sal_year"] = date.Year, ["sal_month"] = date.Month,
                ["sal_timestamp"] = stamp.ToString(DateFormat, Inv)
            });
            ReportId(ReportKey(sale));
            return sale;
        }

        string ReportKey(JsonObject s) => string.Join("|", RegionOfStation(I(s, "stn_id")), I(s, "sal_ddd"),
            I(s, "usr_supervisor"), I(s, "usr_id"), I(s, "sbp_id"), SaleDate(s).ToString("yyyy-MM-dd", Inv));

        /// <summary>The srp_id of a report key: given in the order the keys first appear, then kept.</summary>
        int ReportId(string key)
        {
            if (!reportIds.TryGetValue(key, out var id)) reportIds[key] = id = reportIds.Count + 1;
            return id;
        }

        /// <summary>
        /// srp_sales_report rows for the user's scope: the count of sales per region, DDD, supervisor,
        /// promoter, subproduct and day; srp_id is fixed for each such key, srp_week is the ISO week.
        /// </summary>
        public List<JsonObject> SalesReport(int userId) =>
            SalesInScope(userId)
                .GroupBy(ReportKey)
                .Select(g =>
                {
                    var s = g.First();
                    var day = SaleDate(s);
                    return new JsonObject
                    {
                        ["srp_id"] = ReportId(g.Key), ["srp_reg"] = RegionOfStation(I(s, "stn_id")), ["srp_ddd"] = I(s, "sal_ddd"),
                        ["srp_supervisor"] = I(s, "usr_supervisor"), ["srp_promoter"] = I(s, "usr_id"),
                        ["srp_sub_product"] = I(s, "sbp_id"), ["srp_year"] = day.Year, ["srp_month"] = day.Month,
                        ["srp_date"] = day.Day, ["srp_week"] = ISOWeek.GetWeekOfYear(day), ["srp_value"] = g.Count()
                    };
                }).OrderBy(r => I(r, "srp_id")).ToList();
    }
}
