// Stand-in hospital server, written from the app's requests: start/stop and the wire helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace HospitalServer
{
    /// <summary>
    /// The running server. Start it in-process with Server.Start(port) (0 = any free port), read
    /// BaseAddress, Stop or Dispose it when done.
    /// </summary>
    public sealed partial class Server : IDisposable
    {
        readonly WebApplication app;
        bool stopped;

        public Store Store { get; }
        public int Port { get; }
        public string BaseAddress { get { return "http://127.0.0.1:" + Port; } }

        Server(WebApplication app, Store store, int port)
        {
            this.app = app;
            Store = store;
            Port = port;
        }

        /// <summary>Starts on 127.0.0.1:port; seedFile defaults to seed.json beside the assembly; log gets requests and codes.</summary>
        public static Server Start(int port = 0, string seedFile = null, TextWriter log = null)
        {
            log = log ?? TextWriter.Null;
            string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
            var store = new Store(seedFile ?? Path.Combine(dir, "seed.json"), log);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = dir });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            var app = builder.Build();

            // One request at a time: the store is plain lists.
            var gate = new SemaphoreSlim(1);
            app.Use(async (c, next) =>
            {
                await gate.WaitAsync();
                try { await next(); }
                finally { gate.Release(); }
                if (log != TextWriter.Null)
                {
                    log.WriteLine(c.Request.Method + " " + c.Request.Path + c.Request.QueryString + " -> " + c.Response.StatusCode);
                }
            });

            // Calls the app sends with Authorization: 401 to a missing, unknown or expired token.
            var api = app.MapGroup("").AddEndpointFilter(async (ctx, next) =>
            {
                var user = store.UserOf(ctx.HttpContext);
                if (user == null)
                {
                    return Results.StatusCode(401);
                }
                ctx.HttpContext.Items["user"] = user;
                return await next(ctx);
            });
            MapAccount(app, api, store);
            MapPatients(api, store);
            MapOffice(app, api, store);
            MapPages(app, store);
            app.MapFallback("{**path}", (HttpContext c) =>
            {
                (byte[] Data, string Type) f;
                return store.Files.TryGetValue(c.Request.Path.Value ?? "", out f) ? Results.Bytes(f.Data, f.Type) : Results.NotFound();
            });

            app.Start();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new Server(app, store, new Uri(address).Port);
        }

        public void WaitForShutdown()
        {
            app.WaitForShutdown();
        }

        public void Stop()
        {
            if (stopped)
            {
                return;
            }
            stopped = true;
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Stop();
        }

        // ---- wire helpers (server.md §1: string fields as strings, ISO dates, MessageType as a string) ----

        static readonly JsonSerializerOptions Wire = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonNodeOptions AnyCase = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal const string MinDate = "0001-01-01T00:00:00";

        internal static IResult Json(JsonNode n)
        {
            return Results.Text(n == null ? "null" : n.ToJsonString(Wire), "application/json; charset=utf-8");
        }

        internal static IResult Ok(JsonNode result)
        {
            return Json(new JsonObject { ["ErrorMessage"] = null, ["LogMessage"] = null, ["MessageType"] = "0", ["Result"] = result });
        }

        internal static IResult Fail(string message, JsonNode result = null)
        {
            return Json(new JsonObject { ["ErrorMessage"] = message, ["LogMessage"] = null, ["MessageType"] = "1", ["Result"] = result });
        }

        internal static JsonArray Arr(IEnumerable<JsonNode> rows)
        {
            return new JsonArray(rows.ToArray());
        }

        internal static JsonObject Clone(JsonObject o)
        {
            return (JsonObject)o.DeepClone();
        }

        /// <summary>Query value, "" when absent (query keys match case-insensitively).</summary>
        internal static string Q(HttpContext c, string key)
        {
            return c.Request.Query[key].ToString();
        }

        internal static string S(JsonNode o, string key)
        {
            var v = o is JsonObject obj ? obj[key] : null;
            if (v == null)
            {
                return null;
            }
            return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        internal static int I(JsonNode o, string key)
        {
            return Int(S(o, key));
        }

        internal static bool B(JsonNode o, string key)
        {
            return S(o, key) == "true";
        }

        internal static decimal Dec(JsonNode o, string key)
        {
            decimal d;
            return decimal.TryParse(S(o, key), NumberStyles.Number, Inv, out d) ? d : 0;
        }

        internal static int Int(string s, int fallback = 0)
        {
            int n;
            return int.TryParse(s, NumberStyles.Integer, Inv, out n) ? n : fallback;
        }

        /// <summary>One page of rows; first is the index of the first page (0 or 1).</summary>
        internal static IEnumerable<JsonObject> Page(IEnumerable<JsonObject> rows, HttpContext c, string pageKey, string sizeKey, int first)
        {
            int size = Int(Q(c, sizeKey), 20);
            int page = Math.Max(Int(Q(c, pageKey), first) - first, 0);
            return rows.Skip(page * size).Take(size > 0 ? size : 20);
        }

        internal static async Task<JsonNode> Body(HttpContext c)
        {
            string text = await new StreamReader(c.Request.Body).ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, AnyCase);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static JsonObject Me(HttpContext c)
        {
            return (JsonObject)c.Items["user"];
        }

        internal static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", Inv);
        }

        internal static string Day(int offset, string format = "yyyyMMdd")
        {
            return DateTime.Today.AddDays(offset).ToString(format, Inv);
        }

        /// <summary>The first eight digits of a date text (yyyyMMdd, yyyy-MM-dd, yyyy/MM/dd, ISO).</summary>
        internal static string D8(string s)
        {
            string digits = new string((s ?? "").Where(char.IsDigit).ToArray());
            return digits.Length >= 8 ? digits.Substring(0, 8) : digits;
        }

        internal static DateTime Date8(string s, DateTime fallback)
        {
            DateTime d;
            return DateTime.TryParseExact(D8(s), "yyyyMMdd", Inv, DateTimeStyles.None, out d) ? d : fallback;
        }

        /// <summary>Absolute URL on the host the request came to (stored paths are host-relative).</summary>
        internal static string Abs(HttpContext c, string path)
        {
            return string.IsNullOrEmpty(path) || path.Contains("://") ? path : c.Request.Scheme + "://" + c.Request.Host + path;
        }
    }
}
