// Stand-in replacement for the UpLive app's servers (sales-login, sales-api, mobile-backend and the
// older up_live_server): one ASP.NET Core app on 127.0.0.1 that answers every path the app calls,
// computing each answer from its in-memory data (DataStore, loaded from seed.json). Spec: shared/SERVER.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using static UpLive.Server.DataStore;

namespace UpLive.Server
{
    /// <summary>
    /// Runs one ASP.NET Core app bound to the loopback address on the port of the given URL,
    /// answering from a DataStore. The current routes reply in JSON, wrapping results as Errors
    /// plus Entities (through Batch) or as Errors plus Entity. The older routes under OlderBase
    /// read a form or query field named data, drop a trailing "..$", split it on "||" and reply in
    /// plain text. Every Get, Post and Older handler runs while holding the store's Sync lock, so
    /// one request's reads and writes of the tables do not interleave with another's. An exception
    /// thrown before the response has started becomes a status 200 answer: "-1" on older paths, and
    /// elsewhere a Failure with code -1. Unmatched paths get the same kind of answer, with code 404
    /// in the Failure. Data is set only after the app has started, and it refers to the store of
    /// the server started last.
    /// </summary>
    public static class ReplacementServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>Path of the older (telneza) server under the host, as in BehaviourApp.REMOTE_URL.</summary>
        public const string OlderBase = "/up_live_server/";

        /// <summary>The data of the server started last.</summary>
        public static DataStore Data { get; private set; }

        /// <summary>
        /// Tables the current app syncs through PclData's RemoteData, with the fields of their
        /// MiviTec.Database classes. sal_sale is not synced: sales stay on the server and the app
        /// asks for them. slg_sales_goal is sent as one goal per month and product (the sum over the
        /// cities), since the MiviTec class has no city.
        /// </summary>
        public static readonly (string Table, string[] Fields)[] SyncedTables =
        {
            ("prm_permission", F("prm_id prm_name")),
            ("usr_user", F("usr_id prm_id usr_name")),
            ("reg_region", F("reg_id reg_name")),
            ("sta_state", F("sta_id reg_id sta_name")),
            ("cty_city", F("cty_id sta_id cty_ddd cty_name cty_has_nine_digits")),
            ("are_area", F("are_id cty_id are_name")),
            ("stn_station", F("stn_id are_id stn_name")),
            ("spv_supervisor", F("spv_id usr_supervisor usr_promoter stn_id")),
            ("prd_product", F("prd_id prd_name")),
            ("sbp_subproduct", F("sbp_id prd_id sbp_name")),
            ("vlr_value_range", F("vlr_id prd_id vlr_range vlr_state")),
            ("slg_sales_goal", F("slg_id slg_year slg_month prd_id slg_value")),
        };

        /// <summary>Reference tables the older app loads (Apps/load, and with the user's data).</summary>
        public static readonly string[] OlderReferenceTables =
            F("prm_permission reg_region sta_state cty_city are_area stn_station prd_product sbp_subproduct vlr_value_range hly_holyday par_parameter");

        /// <summary>Fields that never leave the server (and the ones only LoggedUser carries).</summary>
        static readonly string[] ServerOnly = F("usr_password usr_phone prd_category");

        const string InvalidLogin = "Usuário e/ou senha inválidos";

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        static string[] F(string names) => names.Split(' ');

        /// <summary>
        /// Starts the server on url (http://127.0.0.1:port; port 0 picks a free one, read it from
        /// app.Urls) with the given data or a fresh copy of seed.json, and returns the started app.
        /// It always listens on the loopback address only.
        /// </summary>
        public static WebApplication Start(string url = DefaultUrl, DataStore data = null)
        {
            var port = new Uri(url).Port;
            var store = data ?? DataStore.Load();
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            var app = builder.Build();
            app.Use(async (c, next) =>
            {
                try { await next(); }
                catch (Exception e) when (!c.Response.HasStarted)
                {
                    c.Response.StatusCode = 200;
                    await (c.Request.Path.StartsWithSegments(OlderBase.TrimEnd('/'))
                        ? Text(c, "-1") : Reply(c, Failure(-1, "Erro no servidor", e.Message)));
                }
            });
            MapCurrent(app, store);
            MapOlder(app, store);
            app.MapFallback(c => c.Request.Path.StartsWithSegments(OlderBase.TrimEnd('/'))
                ? Text(c, "-1")
                : Reply(c, Failure(404, "Serviço não encontrado", c.Request.Path)));
            Task.Run(() => app.StartAsync()).GetAwaiter().GetResult(); // no deadlock under a caller's SynchronizationContext
            Data = store;
            return app;
        }

        // ---- current generation (PclCommunication, JSON) ----

        static void MapCurrent(WebApplication app, DataStore d)
        {
            Get(app, d, "/MobileAppLogin/Login", c =>
            {
                var u = d.CheckLogin(Q(c, "login"), Q(c, "pass"));
                return u == null
                    ? Failure(-2002, InvalidLogin, "login or PIN does not match", entity: true)
                    : new { Errors = NoErrors, Entity = new { Id = I(u, "usr_id"), Permission = I(u, "prm_id"), Name = S(u, "usr_name"), Phone = S(u, "usr_phone") } };
            });

            Get(app, d, "/MobileAppSales/GetSales/{**filters}", c =>
            {
                // Positional segments, empty ones kept: region/ddd/supervisor/promoter/product/valueRange/from/to.
                var p = c.Request.Path.Value.Substring("/MobileAppSales/GetSales/".Length).Split('/');
                int At(int i) => i < p.Length && int.TryParse(p[i], out var v) ? v : 0;
                DateTime? Day(int i) => i < p.Length && DateTime.TryParseExact(p[i], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var v) ? v : null;
                return Batch(d.FindSales(At(0), At(1), At(2), At(3), At(4), At(5), Day(6), Day(7)).Select(s => AppSale(d, s)));
            });

            Get(app, d, "/MobileAppSales/GetTodaySales", c => ForUser(c, d, id => Batch(d.TodaySales(id).Select(s => AppSale(d, s)))));

            Get(app, d, "/MobileAppSales/NoSalesToday", c =>
                ForUser(c, d, id => Batch(d.PromotersWithoutSaleToday(id).Select(p => new { Item = d.Name(p) }))));

            Get(app, d, "/MobileAppSales/GetRankingsPromoter", c => ForUser(c, d, id => Ranking(c, d, id, false)));
            Get(app, d, "/MobileAppSales/GetRankingsSupervisor", c => ForUser(c, d, id => Ranking(c, d, id, true)));

            Get(app, d, "/MobileAppPromoters/GetLocations", c => ForUser(c, d, id => Batch(d.LatestLocations(id).Select(l =>
                new { Name = d.Name(I(l, "usr_id")), Latitude = DataStore.D(l, "lct_latitude"), Longitude = DataStore.D(l, "lct_longitude") }))));

            Get(app, d, "/MobileAppLocation/SendLocation", c => ForUser(c, d, id =>
            {
                double? Coordinate(string name) => double.TryParse(Q(c, name)?.Replace(',', '.'), NumberStyles.Float,
                    CultureInfo.InvariantCulture, out var v) && Math.Abs(v) <= 180 ? v : null;
                var (lat, lng) = (Coordinate("latitude"), Coordinate("longitude"));
                if (lat == null || lng == null || Math.Abs(lat.Value) > 90)
                    return new { Errors = new[] { Error(-1, "Localização inválida", "latitude/longitude not understood") }, Success = false };
                d.StoreLocation(id, lat.Value, lng.Value, DateTime.Now);
                return new { Errors = NoErrors, Success = true };
            }));

            Post(app, d, "/MobileAppSales/NewSales", body =>
                Batch(body.AsArray().Select(s => new { Ddd = I(s, "sal_ddd"), Number = S(s, "sal_number"), Success = d.PostSale(s) })));

            Get(app, d, "/MobileAppData/GetTablesInfo", c => Batch(SyncedTables.Select((t, i) => new
            {
                Id = i + 1, TableName = t.Table, Version = d.Version(t.Table),
                SqlQuery = $"CREATE TABLE IF NOT EXISTS {t.Table} ({string.Join(", ", t.Fields)})"
            })));

            Post(app, d, "/MobileAppData/GetTablesData", body => Batch(body.AsArray()
                .Select(t => S(t, "TableName")).Distinct()
                .Where(name => SyncedTables.Any(s => s.Table == name))
                .Select(name => new { TypeName = name, JSOnContent = JsonSerializer.Serialize(SyncRows(d, name), Json) })));
        }

        static object AppSale(DataStore d, JsonObject s) => new
        {
            Supervisor = I(s, "usr_supervisor"), Promoter = I(s, "usr_id"), Ddd = I(s, "sal_ddd"),
            Region = d.RegionOfStation(I(s, "stn_id")), Number = S(s, "sal_number"),
            Date = SaleDate(s).ToString(DateFormat, CultureInfo.InvariantCulture),
            Subproduct = I(s, "sbp_id"), Product = d.ProductOf(I(s, "sbp_id"))
        };

        static object Ranking(HttpContext c, DataStore d, int userId, bool supervisors)
        {
            int year = int.TryParse(Q(c, "year"), out var y) ? y : DateTime.Today.Year;
            int month = int.TryParse(Q(c, "month"), out var m) ? m : DateTime.Today.Month;
            return Batch(d.Ranking(userId, year, month, supervisors).Select(r => new
            {
                Name = d.Name(r.Id), r.Total, r.Control, r.Recharge, r.PrePaid
            }));
        }

        /// <summary>The rows the app's sync stores for a table: exactly its MiviTec fields.</summary>
        public static List<JsonObject> SyncRows(DataStore d, string table)
        {
            lock (d.Sync)
            {
                var fields = SyncedTables.First(t => t.Table == table).Fields;
                if (table != "slg_sales_goal")
                    return d.Table(table).Select(r => new JsonObject(fields.Select(f =>
                        KeyValuePair.Create(f, r[f]?.DeepClone())))).ToList();
                return d.Table(table)
                    .GroupBy(g => (Year: I(g, "slg_year"), Month: I(g, "slg_month"), Product: I(g, "prd_id")))
                    .OrderBy(g => g.Key)
                    .Select((g, i) => new JsonObject
                    {
                        ["slg_id"] = i + 1, ["slg_year"] = g.Key.Year, ["slg_month"] = g.Key.Month,
                        ["prd_id"] = g.Key.Product, ["slg_value"] = g.Sum(r => I(r, "slg_value"))
                    }).ToList();
            }
        }

        // ---- older generation (telneza: form field data = "v1||v2..$", plain-text answers) ----

        static void MapOlder(WebApplication app, DataStore d)
        {
            Older(app, d, "UsrUsers/load", values =>
            {
                int id = values.Length > 0 && int.TryParse(values[0], out var v) ? v : 0;
                if (d.Permission(id) == 0) return "-2002";
                var links = d.LinksInScope(id);
                var users = links.SelectMany(l => new[] { I(l, "usr_supervisor"), I(l, "usr_promoter") }).Append(id).ToHashSet();
                if (d.Permission(id) == Manager) users.UnionWith(d.Table("usr_user").Select(u => I(u, "usr_id")));
                return Models(OlderReferenceTables.Select(t => (t, d.Table(t)))
                    .Append(("usr_user", d.Table("usr_user").Where(u => users.Contains(I(u, "usr_id"))).ToList()))
                    .Append(("spv_supervisor", links))
                    .Append(("slg_sales_goal", d.Table("slg_sales_goal")))
                    .Append(("srp_sales_report", d.SalesReport(id))));
            });

            // The address the missing RequestApp.load() calls: the reference tables.
            Older(app, d, "Apps/load", values => Models(OlderReferenceTables.Select(t => (t, d.Table(t)))));
        }

        /// <summary>A ModelJSOn array: one {table_prefix, json_data} per table, server-only fields left out.</summary>
        static string Models(IEnumerable<(string Table, List<JsonObject> Rows)> tables) =>
            JsonSerializer.Serialize(tables.Select(t => new
            {
                table_prefix = t.Table.Substring(0, 3),
                json_data = JsonSerializer.Serialize(t.Rows.Select(r => new JsonObject(r
                    .Where(f => !ServerOnly.Contains(f.Key))
                    .Select(f => KeyValuePair.Create(f.Key, f.Value?.DeepClone())))), Json)
            }), Json);

        static void Older(WebApplication app, DataStore d, string path, Func<string[], string> handler) =>
            app.MapMethods(OlderBase + path, new[] { "GET", "POST" }, async c =>
            {
                string data = c.Request.HasFormContentType ? (await c.Request.ReadFormAsync())["data"] : c.Request.Query["data"];
                data ??= "";
                if (data.EndsWith("..$")) data = data.Substring(0, data.Length - 3);
                var values = data.Length == 0 ? Array.Empty<string>() : data.Split("||");
                string answer;
                lock (d.Sync) answer = handler(values);
                await Text(c, answer);
            });

        // ---- helpers ----

        static readonly object[] NoErrors = Array.Empty<object>();

        static object Error(int code, string message, string developerMessage) =>
            new { ErrorCode = code, Message = message, DeveloperMessage = developerMessage };

        static object Failure(int code, string message, string developerMessage, bool entity = false) => entity
            ? new { Errors = new[] { Error(code, message, developerMessage) }, Entity = (object)null }
            : new { Errors = new[] { Error(code, message, developerMessage) }, Entities = Array.Empty<object>() };

        static object Batch<T>(IEnumerable<T> entities) => new { Errors = NoErrors, Entities = entities.ToList() };

        /// <summary>Runs f for the query's userId, or answers an error when no such user exists.</summary>
        static object ForUser(HttpContext c, DataStore d, Func<int, object> f)
        {
            int id = int.TryParse(Q(c, "userId"), out var v) ? v : 0;
            return d.Permission(id) == 0 ? Failure(-1, "Usuário desconhecido", $"userId {Q(c, "userId")} not found") : f(id);
        }

        static string Q(HttpContext c, string name) => c.Request.Query.TryGetValue(name, out var v) ? v.ToString() : null;

        static Task Reply(HttpContext c, object answer)
        {
            c.Response.ContentType = "application/json; charset=utf-8";
            return c.Response.WriteAsync(JsonSerializer.Serialize(answer, Json));
        }

        static Task Text(HttpContext c, string answer)
        {
            c.Response.ContentType = "text/plain; charset=utf-8";
            return c.Response.WriteAsync(answer);
        }

        static void Get(WebApplication app, DataStore d, string path, Func<HttpContext, object> handler) =>
            app.MapGet(path, c =>
            {
                object answer;
                lock (d.Sync) answer = handler(c);
                return Reply(c, answer);
            });

        /// <summary>A POST whose body is JSON (the app sends it with its backslashes stripped).</summary>
        static void Post(WebApplication app, DataStore d, string path, Func<JsonNode, object> handler) =>
            app.MapPost(path, async c =>
            {
                var text = await new System.IO.StreamReader(c.Request.Body).ReadToEndAsync();
                JsonNode body;
                try { body = JsonNode.Parse(text); }
                catch (JsonException e) { await Reply(c, Failure(-1, "Dados inválidos", e.Message)); return; }
                if (body is not JsonArray) { await Reply(c, Failure(-1, "Dados inválidos", "a JSON array was expected")); return; }
                object answer;
                lock (d.Sync) answer = handler(body);
                await Reply(c, answer);
            });
    }
}
