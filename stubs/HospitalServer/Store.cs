// Stand-in hospital server, written from the app's requests: its in-memory data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;

namespace HospitalServer
{
    /// <summary>
    /// The server's data: the seed tables (rows in the wire shape of the app's entities, plus a few
    /// keys of the server's own such as owners and codes), issued tokens, verification codes and
    /// stored files.
    /// </summary>
    public sealed class Store
    {
        static readonly Regex DateMacro = new Regex(@"^@(-?\d+)(?: (\d\d:\d\d))?\|(.+)$");

        readonly Dictionary<string, List<JsonObject>> tables = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, (JsonObject User, DateTime Expires)> tokens = new Dictionary<string, (JsonObject, DateTime)>();
        readonly Dictionary<string, (string Code, DateTime Expires)> codes = new Dictionary<string, (string, DateTime)>();
        readonly TextWriter log;

        /// <summary>Uploaded and seeded files by path (served by GET on that path).</summary>
        public readonly Dictionary<string, (byte[] Data, string Type)> Files = new Dictionary<string, (byte[], string)>(StringComparer.OrdinalIgnoreCase);

        public Store(string seedFile, TextWriter log)
        {
            this.log = log;
            var root = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
            ResolveDates(root);
            foreach (var table in root)
            {
                tables[table.Key] = table.Value.AsArray().Select(n => n.AsObject()).ToList();
            }
            foreach (var f in T("files"))
            {
                Files[Server.S(f, "Path")] = (Convert.FromBase64String(Server.S(f, "Base64")), Server.S(f, "Type"));
                f.Remove("Base64");
            }
            foreach (var u in T("users"))
            {
                SetPassword(u, Server.S(u, "Password"));
                u.Remove("Password");
            }
        }

        /// <summary>The rows of a table (created empty when new).</summary>
        public List<JsonObject> T(string name)
        {
            List<JsonObject> rows;
            if (!tables.TryGetValue(name, out rows))
            {
                tables[name] = rows = new List<JsonObject>();
            }
            return rows;
        }

        public int NextId(string table, string key = "Id")
        {
            return T(table).Select(r => Server.I(r, key)).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>A user by login name, staff code or phone number.</summary>
        public JsonObject FindUser(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return T("users").FirstOrDefault(u => Server.S(u, "Login") == name || Server.S(u, "Code") == name || Server.S(u, "Phone") == name);
        }

        public JsonObject FindUserByCode(string code)
        {
            return T("users").FirstOrDefault(u => Server.S(u, "Code") == code);
        }

        static string Hash(JsonObject user, string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Server.S(user, "Code") + ":" + password)));
        }

        public bool CheckPassword(JsonObject user, string password)
        {
            return Server.S(user, "Hash") == Hash(user, password ?? "");
        }

        public void SetPassword(JsonObject user, string password)
        {
            user["Hash"] = Hash(user, password ?? "");
        }

        public string NewToken(JsonObject user, TimeSpan life)
        {
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            tokens[token] = (user, DateTime.Now + life);
            return token;
        }

        /// <summary>The owner of the request's "Bearer" token, null when missing, unknown or expired.</summary>
        public JsonObject UserOf(HttpContext c)
        {
            string header = c.Request.Headers.Authorization.ToString().Trim();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            (JsonObject User, DateTime Expires) entry;
            return tokens.TryGetValue(header.Substring(7).Trim(), out entry) && entry.Expires > DateTime.Now ? entry.User : null;
        }

        /// <summary>Issues a 6-digit code valid 10 minutes under key (e.g. "sms:1001", "risk:1004") and logs it.</summary>
        public string NewCode(string key, string what)
        {
            string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            codes[key] = (code, DateTime.Now.AddMinutes(10));
            log.WriteLine("[" + what + "] " + key + " " + code);
            return code;
        }

        /// <summary>The code last issued under key (what the user reads from the log), or null.</summary>
        public string Code(string key)
        {
            (string Code, DateTime Expires) entry;
            return codes.TryGetValue(key, out entry) ? entry.Code : null;
        }

        public bool CheckCode(string key, string code)
        {
            (string Code, DateTime Expires) entry;
            return codes.TryGetValue(key, out entry) && entry.Code == code && entry.Expires > DateTime.Now;
        }

        public void DropCode(string key)
        {
            codes.Remove(key);
        }

        // Seed strings "@N|format" and "@N HH:mm|format" are dates N days from today.
        static void ResolveDates(JsonNode node)
        {
            if (node is JsonObject o)
            {
                foreach (string key in o.Select(p => p.Key).ToList())
                {
                    string date = Macro(o[key]);
                    if (date != null) o[key] = date; else ResolveDates(o[key]);
                }
            }
            else if (node is JsonArray a)
            {
                for (int i = 0; i < a.Count; i++)
                {
                    string date = Macro(a[i]);
                    if (date != null) a[i] = date; else ResolveDates(a[i]);
                }
            }
        }

        static string Macro(JsonNode node)
        {
            string text;
            if (!(node is JsonValue v) || !v.TryGetValue(out text))
            {
                return null;
            }
            var m = DateMacro.Match(text);
            if (!m.Success)
            {
                return null;
            }
            var d = DateTime.Today.AddDays(int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
            if (m.Groups[2].Success)
            {
                d = d.Add(TimeSpan.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
            }
            return d.ToString(m.Groups[3].Value, CultureInfo.InvariantCulture);
        }
    }
}
