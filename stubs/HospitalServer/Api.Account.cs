// Stand-in hospital server, written from the app's requests: sign-in, password reset, departments,
// home-module settings, usage logs and uploads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace HospitalServer
{
    public sealed partial class Server
    {
        static readonly string[] EmployeeKeys = { "Id", "BId", "MemberId", "DepartId", "Code", "Name", "Title", "Note", "Cornet", "ImageUrl", "Tel", "Extension", "Phone", "Email", "DepartName" };
        static readonly TimeSpan TokenLife = TimeSpan.FromDays(30);

        static void MapAccount(WebApplication app, RouteGroupBuilder api, Store s)
        {
            // OAuth2 password grant; failures are 200 with error_description (the client shows it).
            app.MapPost("/ProfessionalWeb/oauth20/token", async (HttpContext c) =>
            {
                var f = await c.Request.ReadFormAsync();
                if (f["grant_type"] != "password")
                {
                    return Json(new JsonObject { ["error"] = "unsupported_grant_type", ["error_description"] = "不支持的授权方式" });
                }
                var u = s.FindUser(f["username"]);
                if (u == null || !s.CheckPassword(u, f["password"]))
                {
                    return Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "不正确的用户名或密码" });
                }
                string risk = "risk:" + S(u, "Code");
                if (B(u, "Risky"))
                {
                    if (!s.CheckCode(risk, f["validcode"]))
                    {
                        s.NewCode(risk, "安全验证码 " + S(u, "Login"));
                        return Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "validcode" });
                    }
                    s.DropCode(risk);
                }
                u["LastLogin"] = Now();
                u["IPAddress"] = c.Connection.RemoteIpAddress?.ToString();
                u["Device"] = f["devtype"] + " " + f["clientkey"] + " " + f["pushtoken"];
                // The refresh_token is a new random value that this stub stores nowhere, and a
                // later request with grant_type refresh_token gets unsupported_grant_type from the
                // check above. An OAuth2 server that issues refresh tokens instead accepts that
                // grant to renew the access token. Here the client has to sign in with the
                // password again to get a new token.
                return Json(new JsonObject
                {
                    ["access_token"] = s.NewToken(u, TokenLife),
                    ["token_type"] = "bearer",
                    ["expires_in"] = (int)TokenLife.TotalSeconds,
                    ["refresh_token"] = Guid.NewGuid().ToString("N"),
                    ["para"] = Permissions(s, u).ToJsonString(Wire)
                });
            });

            // Forgotten password: step 1 issues a code (printed to the log), step 2 checks it and,
            // with a password (URL-encoded once more by the client), sets it.
            app.MapGet("/api/Professional/ApiAccount/ForgetPasswordValid", (HttpContext c) =>
            {
                var u = s.FindUser(Q(c, "username"));
                if (u == null)
                {
                    return Fail("该手机号未绑定员工帐号");
                }
                s.NewCode("sms:" + S(u, "Code"), "短信验证码 " + S(u, "Phone"));
                return Ok("success");
            });
            app.MapGet("/api/Professional/ApiAccount/ForgetPasswordReset", (HttpContext c) =>
            {
                var u = s.FindUser(Q(c, "username"));
                string key = "sms:" + S(u, "Code");
                if (u == null || !s.CheckCode(key, Q(c, "valid")))
                {
                    return Fail("验证码错误或已过期");
                }
                if (Q(c, "password") != "")
                {
                    s.SetPassword(u, WebUtility.UrlDecode(Q(c, "password")));
                    s.DropCode(key);
                }
                return Ok("success");
            });

            api.MapGet("/api/Professional/ApiAccount/EmployeeDept", (HttpContext c) => Ok(Arr(Depts(s, Me(c)).Select(Clone))));

            api.MapGet("/Api/Manager/UserPage/GetUserPage", (HttpContext c) =>
            {
                var page = UserPage(s, Me(c));
                page["Views"] = I(page, "Views") + 1;
                page["LastLogin"] = S(Me(c), "LastLogin") ?? Now();
                page["IPAddress"] = S(Me(c), "IPAddress");
                return Ok(Clone(page));
            });
            api.MapGet("/Api/Manager/UserPage/UpdateUserPage", (HttpContext c) =>
            {
                string setting = Q(c, "setting");
                try
                {
                    if (!(JsonNode.Parse(setting) is JsonArray))
                    {
                        return Fail("模块配置格式不正确", -1);
                    }
                }
                catch (JsonException)
                {
                    return Fail("模块配置格式不正确", -1);
                }
                UserPage(s, Me(c))["Setting"] = setting;
                return Ok(1);
            });

            // Usage log (also sent before login) and, with key eventID, an adverse event.
            app.MapPost("/api/professional/ApiUsageLog/RecordLog", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject ?? new JsonObject();
                var u = s.UserOf(c);
                if (b.ContainsKey("eventID"))
                {
                    if (u == null)
                    {
                        return Results.StatusCode(401);
                    }
                    int eid = s.NextId("adverseEvents");
                    var report = new JsonObject { ["Id"] = eid, ["EventID"] = S(b, "EventID"), ["UserCode"] = S(u, "Code"), ["CreatedAt"] = Now() };
                    foreach (string k in new[] { "EventType", "ClinicNo", "PatientId", "Reporter", "EventTime", "Depart", "Place", "Detail" })
                    {
                        report[k] = S(b, k);
                    }
                    s.T("adverseEvents").Add(report);
                    return Ok(eid);
                }
                int id = s.NextId("logs");
                var row = new JsonObject { ["Id"] = id, ["UserCode"] = u != null ? S(u, "Code") : S(b, "UserCode"), ["OperateDate"] = Now() };
                foreach (string k in new[] { "Url", "Operate", "OperateContent", "Remark", "QueryCondition" })
                {
                    row[k] = S(b, k);
                }
                s.T("logs").Add(row);
                return Ok(id);
            });

            // Error-log upload: every file is kept under fileurl with a name of its own.
            api.MapPost("/Api/Professional/ApiUploader/Uploadfile", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                if (form.Files.Count == 0)
                {
                    return Fail("没有上传文件", false);
                }
                foreach (var file in form.Files)
                {
                    SaveFile(s, Me(c), Q(c, "fileurl"), Q(c, "filename") != "" ? Q(c, "filename") : file.FileName, file, "log");
                }
                return Ok(true);
            });

            // Staff-express picture: fills the pending attachment of that name (see AddNewSuggestion).
            api.MapPost("/api/professional/ApiSuggestionOA/FileUpload", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                string name = Q(c, "filename");
                var attach = s.T("trains").Where(t => S(t, "tjid") == S(Me(c), "Code")).OrderByDescending(t => I(t, "Id"))
                    .SelectMany(t => t["Affiches"].AsArray().OfType<JsonObject>())
                    .FirstOrDefault(a => S(a, "Name") == name && string.IsNullOrEmpty(S(a, "Address")));
                if (attach == null || form.Files.Count == 0)
                {
                    return Fail("没有待上传的附件", "error");
                }
                attach["Address"] = SaveFile(s, Me(c), "uploads/oa", name, form.Files[0], "oa");
                return Ok("success");
            });
        }

        static string SaveFile(Store s, JsonObject user, string folder, string name, IFormFile file, string kind)
        {
            int id = s.NextId("files");
            string path = "/" + (folder ?? "").Trim('/') + "/" + id + "-" + Path.GetFileName(name);
            var bytes = new MemoryStream();
            file.CopyTo(bytes);
            string ext = Path.GetExtension(name).ToLowerInvariant();
            string type = ext == ".png" ? "image/png" : ext == ".jpg" || ext == ".jpeg" ? "image/jpeg" : ext == ".txt" ? "text/plain; charset=utf-8" : "application/octet-stream";
            s.Files[path] = (bytes.ToArray(), type);
            s.T("files").Add(new JsonObject { ["Id"] = id, ["Path"] = path, ["Type"] = type, ["Owner"] = S(user, "Code"), ["Name"] = name, ["Size"] = bytes.Length, ["Kind"] = kind, ["UploadedAt"] = Now() });
            return path;
        }

        static IEnumerable<JsonObject> Depts(Store s, JsonObject user)
        {
            return s.T("deptPermissions").Where(d => I(d, "MemberId") == I(user, "MemberId"));
        }

        /// <summary>The menus the user may use (the user's Menus list of names, all when absent).</summary>
        static IEnumerable<JsonObject> UserMenus(Store s, JsonObject user)
        {
            var allowed = user["Menus"] as JsonArray;
            return s.T("modules").SelectMany(m => m["Menus"].AsArray().OfType<JsonObject>())
                .Where(m => allowed == null || allowed.Any(n => (string)n == S(m, "Name")));
        }

        /// <summary>The para payload of the token: dbApiMessage of UserPermissions (key spelled moudle).</summary>
        static JsonObject Permissions(Store s, JsonObject user)
        {
            var menus = UserMenus(s, user).ToList();
            var modules = new JsonArray();
            foreach (var m in s.T("modules"))
            {
                var mine = menus.Where(x => S(x, "Parent") == S(m, "Id")).Select(Clone).ToArray();
                if (mine.Length > 0)
                {
                    var copy = Clone(m);
                    copy["Menus"] = new JsonArray(mine);
                    modules.Add(copy);
                }
            }
            var employee = new JsonObject();
            foreach (string k in EmployeeKeys)
            {
                employee[k] = user[k]?.DeepClone();
            }
            return new JsonObject
            {
                ["ErrorMessage"] = null,
                ["MessageType"] = "0",
                ["Result"] = new JsonObject { ["moudle"] = modules, ["Employee"] = employee, ["DeptPermissions"] = Arr(Depts(s, user).Select(Clone)) }
            };
        }

        /// <summary>The user's home-module settings; by default every permitted menu, active, rated by SortId.</summary>
        static JsonObject UserPage(Store s, JsonObject user)
        {
            var page = s.T("userPages").FirstOrDefault(p => S(p, "UId") == S(user, "Code"));
            if (page == null)
            {
                var setting = Arr(UserMenus(s, user).Select(m => new JsonObject { ["name"] = S(m, "Name"), ["actived"] = 1, ["ratecount"] = I(m, "SortId") }));
                page = new JsonObject
                {
                    ["UId"] = S(user, "Code"), ["PId"] = S(user, "BId"), ["LastLogin"] = Now(), ["Views"] = 0,
                    ["IPAddress"] = "", ["Setting"] = setting.ToJsonString(Wire), ["AboutMe"] = S(user, "Note")
                };
                s.T("userPages").Add(page);
            }
            return page;
        }
    }
}
