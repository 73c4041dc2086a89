// Stand-in hospital server, written from the app's requests: address book and groups, consultations,
// notices, feedback, staff express, medical news, clinic schedule and day plans.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace HospitalServer
{
    public sealed partial class Server
    {
        static void MapOffice(WebApplication app, RouteGroupBuilder api, Store s)
        {
            // Address book: whole tables (the app filters by species itself) and their version.
            foreach (var (path, table) in new[] { ("GetAllContact", "contacts"), ("GetAllContactSpes", "contactSpecies"), ("GetContactSups", "contactSups"), ("GetContactSupInfos", "contactSupInfos") })
            {
                api.MapGet("/api/Professional/ApiContact/" + path, (HttpContext c) => Ok(Arr(s.T(table).Select(Clone))));
            }
            api.MapGet("/api/Professional/ApiContact/GetCurrentVer", (HttpContext c) => Ok(Clone(s.T("contactVersion").First())));

            // Groups the user owns or belongs to.
            api.MapGet("/api/Professional/ApiQunManager/GetYgQunByMemberId", (HttpContext c) =>
            {
                string me = S(Me(c), "MemberId");
                return Ok(Arr(s.T("groups").Where(g => S(g, "MemberId") == me || g["Members"].AsArray().Any(m => S(m, "MemberId") == me)).Select(Clone)));
            });
            api.MapPost("/api/Professional/ApiQunManager/SaveYgQun", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject;
                if (b == null)
                {
                    return Fail("参数错误");
                }
                JsonObject g;
                if (I(b, "Id") == 0)
                {
                    g = new JsonObject { ["Id"] = s.NextId("groups"), ["MemberId"] = I(Me(c), "MemberId"), ["CreateDate"] = Now(), ["Status"] = 1 };
                    s.T("groups").Add(g);
                }
                else
                {
                    g = s.T("groups").FirstOrDefault(x => I(x, "Id") == I(b, "Id"));
                    if (g == null || I(g, "MemberId") != I(Me(c), "MemberId"))
                    {
                        return Fail("只有群主可以修改群组");
                    }
                }
                g["Name"] = S(b, "Name");
                g["Icon"] = S(b, "Icon");
                g["QunDesc"] = S(b, "QunDesc") ?? "";
                g["Members"] = Arr((b["Members"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select((m, i) => new JsonObject
                {
                    ["Id"] = i + 1, ["MemberId"] = S(m, "MemberId"), ["QunId"] = I(g, "Id"), ["UserName"] = S(m, "UserName"), ["JoinDate"] = Now(), ["IsAgree"] = I(m, "IsAgree")
                }));
                return Ok(Clone(g));
            });
            api.MapGet("/api/Professional/ApiQunManager/DelYgQunById", (HttpContext c) =>
                s.T("groups").RemoveAll(g => S(g, "Id") == Q(c, "id") && I(g, "MemberId") == I(Me(c), "MemberId")) > 0 ? Ok("success") : Fail("只有群主可以删除群组"));
            // A message to every member of the group named by (owner, name).
            api.MapPost("/api/Professional/ApiQunManager/SendMessage", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject;
                var g = s.T("groups").FirstOrDefault(x => S(x, "MemberId") == S(b, "MemberId") && S(x, "Name") == S(b, "Name"));
                if (g == null || string.IsNullOrEmpty(S(b, "Content")))
                {
                    return Fail("群组不存在或内容为空");
                }
                foreach (var m in g["Members"].AsArray())
                {
                    s.T("groupMessages").Add(new JsonObject
                    {
                        ["Id"] = s.NextId("groupMessages"), ["GroupId"] = I(g, "Id"), ["GroupName"] = S(g, "Name"), ["To"] = S(m, "MemberId"),
                        ["From"] = S(Me(c), "Name"), ["Content"] = S(b, "Content"), ["SentAt"] = Now()
                    });
                }
                return Ok("success");
            });

            // Starred contacts of the user.
            api.MapGet("/api/professional/CommonUser/GetCommonUser", (HttpContext c) =>
                Ok(Arr(s.T("commonContacts").Where(x => S(x, "Owner") == S(Me(c), "Code")).Select(CommonContact))));
            api.MapPost("/api/professional/CommonUser/CommonUserAdd", async (HttpContext c) =>
            {
                var added = new JsonArray();
                foreach (var x in (await Body(c) as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    var row = s.T("commonContacts").FirstOrDefault(r => S(r, "Owner") == S(Me(c), "Code") && S(r, "ContactId") == S(x, "ContactId"));
                    if (row == null)
                    {
                        row = new JsonObject { ["Id"] = s.NextId("commonContacts"), ["Owner"] = S(Me(c), "Code"), ["ContactId"] = S(x, "ContactId"), ["MemberId"] = S(x, "MemberId") };
                        s.T("commonContacts").Add(row);
                    }
                    added.Add(CommonContact(row));
                }
                return added.Count > 0 ? Ok(added) : Fail("参数错误");
            });
            api.MapGet("/api/professional/CommonUser/CommonUserDelete", (HttpContext c) =>
                s.T("commonContacts").RemoveAll(r => S(r, "Owner") == S(Me(c), "Code") && S(r, "ContactId") == Q(c, "contactId")) > 0
                    ? Ok("success") : Fail("不是常用联系人", "error"));

            // Consultations: requested by / sent to a department, applied for by / inviting the user.
            Func<HttpContext, Func<JsonObject, bool>, IResult> consultations = (c, which) =>
            {
                string status = Q(c, "applystatus");
                var rows = s.T("consultations").Where(which).Where(k => status == "" || S(k, "applyStatus") == status)
                    .OrderByDescending(k => S(k, "applydate")).ThenByDescending(k => S(k, "conno"));
                return Ok(Arr(Page(rows, c, "page", "pagesize", 0).Select(k => Consultation(s, k))));
            };
            api.MapGet("/api/Professional/ApiMobileConsult/GetMyDeptMobileConsultation", (HttpContext c) => consultations(c, k => S(k, "applydeptcode") == Q(c, "deptcode")));
            api.MapGet("/api/Professional/ApiMobileConsult/GetMobileConsultationApplyToMe", (HttpContext c) => consultations(c, k => S(k, "applydoctorcode") == S(Me(c), "Code")));
            api.MapGet("/api/Professional/ApiMobileConsult/GetMobileConsultationInvitedToMe", (HttpContext c) => consultations(c, k => S(k, "backdoctorcode") == S(Me(c), "Code")));
            api.MapGet("/api/Professional/ApiMobileConsult/GetMyDeptMobileConsultationInvited", (HttpContext c) => consultations(c, k => S(k, "receivecode") == Q(c, "deptcode")));
            api.MapGet("/api/Professional/ApiMobileConsult/GetMobileApply", (HttpContext c) => Ok(Arr(s.T("consultations")
                .Where(k => S(k, "conno") == Q(c, "conno") && (Q(c, "zyh") == "" || S(k, "zyh") == Q(c, "zyh"))).Select(k =>
                {
                    var p = FindPatient(s, S(k, "zyh"));
                    return new JsonObject
                    {
                        ["conno"] = S(k, "conno"), ["applycontent"] = "患者" + S(p, "Name") + "，诊断" + S(p, "Diagnosis") + "。" + S(k, "content"),
                        ["consugoal"] = S(k, "content"), ["patientinfo_bedno"] = S(p, "BedNo"), ["patientinfo_name"] = S(p, "Name"),
                        ["patientinfo_zd"] = S(p, "Diagnosis"), ["patientinfo_zyh"] = S(k, "zyh"), ["consultation_status"] = S(k, "urgency")
                    };
                }))));

            // Notices of a species (type 0: all), newest first, pages from 0.
            api.MapGet("/api/Professional/ApiAffiche/GetAfficheTs", (HttpContext c) =>
            {
                int type = Int(Q(c, "type"));
                var rows = s.T("affiches").Where(a => type == 0 || I(a, "Species") == type).OrderByDescending(a => S(a, "CreateTime")).ThenByDescending(a => I(a, "ID"));
                return Ok(Arr(Page(rows, c, "pageindex", "pagesize", 0).Select(a => Affiche(c, a))));
            });

            // Feedback (问题/建议) of the user, newest first, pages from 0; a reply freezes it.
            api.MapGet("/api/Professional/ApiSuggestion/ListMySuggestion", (HttpContext c) => Ok(Arr(Page(s.T("suggestions")
                .Where(x => I(x, "MemberId") == I(Me(c), "MemberId")).OrderByDescending(x => I(x, "Id")), c, "page", "pagesize", 0).Select(Clone))));
            api.MapPost("/api/Professional/ApiSuggestion/AddNewSuggestion", async (HttpContext c) =>
            {
                var b = await Body(c);
                if (string.IsNullOrEmpty(S(b, "Title")) && string.IsNullOrEmpty(S(b, "Content")))
                {
                    return Fail("标题和内容不能都为空", -1);
                }
                int id = s.NextId("suggestions");
                s.T("suggestions").Add(new JsonObject
                {
                    ["Id"] = id, ["MemberId"] = I(Me(c), "MemberId"), ["MsgType"] = I(b, "MsgType"), ["Title"] = S(b, "Title"), ["Content"] = S(b, "Content"), ["Reply"] = null,
                    ["IsReply"] = false, ["ToUser"] = I(b, "ToUser"), ["ToDepart"] = I(b, "ToDepart"), ["CreateDateTime"] = Now(), ["ReplyDateTime"] = MinDate
                });
                return Ok(id);
            });
            api.MapPost("/api/Professional/ApiSuggestion/UpdateSuggestion", async (HttpContext c) =>
            {
                var b = await Body(c);
                var x = s.T("suggestions").FirstOrDefault(r => I(r, "Id") == I(b, "Id") && I(r, "MemberId") == I(Me(c), "MemberId"));
                if (x == null || B(x, "IsReply"))
                {
                    return Fail(x == null ? "反馈不存在" : "已回复的反馈不能修改", -1);
                }
                x["MsgType"] = I(b, "MsgType");
                x["Title"] = S(b, "Title");
                x["Content"] = S(b, "Content");
                return Ok(1);
            });

            // Staff express (员工直通车) of the user, newest first, pages from 0; attachments wait for their upload (FileUpload).
            api.MapGet("/api/professional/ApiSuggestionOA/ListMySuggestion", (HttpContext c) => Ok(Arr(Page(s.T("trains")
                .Where(t => S(t, "tjid") == S(Me(c), "Code")).OrderByDescending(t => I(t, "Id")), c, "page", "pagesize", 0).Select(Clone))));
            api.MapPost("/api/professional/ApiSuggestionOA/AddNewSuggestion", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject;
                if (b == null || string.IsNullOrEmpty(S(b, "nr")))
                {
                    return Fail("内容不能为空", -1);
                }
                int id = s.NextId("trains");
                s.T("trains").Add(new JsonObject
                {
                    ["Id"] = id, ["zt"] = S(b, "zt"), ["nr"] = S(b, "nr"), ["lx"] = S(b, "lx"), ["lxmc"] = S(b, "lxmc"), ["tjsj"] = Now(), ["tjr"] = S(Me(c), "Name"),
                    ["tjid"] = S(Me(c), "Code"), ["shbz"] = "0", ["shr"] = "", ["hfbz"] = "0", ["hfr"] = "", ["hfnr"] = "", ["cjsj"] = Now(), ["Affiches"] = Attachments(b, null, id, Me(c))
                });
                return Ok(id);
            });
            api.MapPost("/api/professional/ApiSuggestionOA/UpdateSuggestion", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject;
                var t = s.T("trains").FirstOrDefault(x => I(x, "Id") == I(b, "Id") && S(x, "tjid") == S(Me(c), "Code"));
                if (t == null || S(t, "hfbz") != "0")
                {
                    return Fail(t == null ? "记录不存在" : "已回复的记录不能修改", -1);
                }
                t["zt"] = S(b, "zt") ?? S(t, "zt");
                t["nr"] = S(b, "nr");
                t["Affiches"] = Attachments(b, t, I(t, "Id"), Me(c));
                return Ok(1);
            });

            // Medical news (no sign-in): bare list, newest first, pages from 1; an article by its link.
            app.MapGet("/api/pub/pubnews/GetPubRssNews", (HttpContext c) => Json(Arr(Page(s.T("news").OrderByDescending(n => S(n, "PubDate")).ThenByDescending(n => I(n, "Id")), c, "page", "pagesize", 1)
                .Select(n =>
                {
                    var o = Clone(n);
                    o.Remove("Content");
                    return o;
                }))));
            app.MapGet("/api/pub/PubNews/GetText", (HttpContext c) =>
            {
                var n = s.T("news").FirstOrDefault(x => S(x, "Link") == Q(c, "url"));
                return n == null ? Results.NotFound() : Json(new JsonObject
                {
                    ["Title"] = S(n, "Title"), ["Content"] = S(n, "Content"), ["PublishDate"] = S(n, "PubDate"),
                    ["ContentWithTags"] = "<h3>" + System.Net.WebUtility.HtmlEncode(S(n, "Title")) + "</h3><p>" + System.Net.WebUtility.HtmlEncode(S(n, "Content")) + "</p>"
                });
            });

            // Clinic sessions of a doctor between two yyyyMMdd dates (bare list).
            api.MapGet("/api/Professional/ApiHIs/getInformationofdoctoroutbydto", (HttpContext c) =>
            {
                string doctor = Q(c, "ysdm") != "" ? Q(c, "ysdm") : S(Me(c), "Code");
                string from = D8(Q(c, "kssj")), to = D8(Q(c, "jzsj"));
                return Json(Arr(s.T("schedule").Where(x => S(x, "YSDM") == doctor && string.CompareOrdinal(D8(S(x, "DateTime")), from) >= 0 && (to == "" || string.CompareOrdinal(D8(S(x, "DateTime")), to) <= 0))
                    .OrderBy(x => S(x, "DateTime")).Select(x =>
                    {
                        var o = Clone(x);
                        o["Week"] = "星期" + "日一二三四五六"[(int)Date8(S(x, "DateTime"), DateTime.Today).DayOfWeek];
                        return o;
                    })));
            });

            // Day plans of the user overlapping [st, et] (MM/dd/yyyy HH:mm:ss); insert (Id 0) or update own.
            api.MapGet("/api/Professional/ApiDayPlan/GetDayPlans", (HttpContext c) =>
            {
                DateTime st, et;
                string[] formats = { "MM/dd/yyyy HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd" };
                if (!DateTime.TryParseExact(Q(c, "st"), formats, Inv, DateTimeStyles.None, out st) || !DateTime.TryParseExact(Q(c, "et"), formats, Inv, DateTimeStyles.None, out et))
                {
                    return Fail("日期格式不正确");
                }
                string from = st.ToString("yyyy-MM-ddTHH:mm:ss", Inv), to = et.ToString("yyyy-MM-ddTHH:mm:ss", Inv);
                return Ok(Arr(s.T("dayPlans").Where(p => S(p, "PersonId") == S(Me(c), "Code") && string.CompareOrdinal(S(p, "BeginTime"), to) <= 0 && string.CompareOrdinal(S(p, "EndTime"), from) >= 0)
                    .OrderBy(p => S(p, "BeginTime")).Select(Clone)));
            });
            api.MapPost("/api/Professional/ApiDayPlan/UpdateDayPlan", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject;
                if (b == null)
                {
                    return Fail("参数错误", -1);
                }
                var p = I(b, "Id") == 0 ? null : s.T("dayPlans").FirstOrDefault(x => I(x, "Id") == I(b, "Id") && S(x, "PersonId") == S(Me(c), "Code"));
                if (I(b, "Id") != 0 && p == null)
                {
                    return Fail("日程不存在", -1);
                }
                if (p == null)
                {
                    p = new JsonObject { ["Id"] = s.NextId("dayPlans"), ["Oid"] = I(Me(c), "BId"), ["PersonId"] = S(Me(c), "Code") };
                    s.T("dayPlans").Add(p);
                }
                foreach (string k in new[] { "PlanTime", "StartDate", "BeginTime", "EndTime", "PlanName", "PlanInfo", "PlanSpecies", "Isremind" })
                {
                    p[k] = S(b, k);
                }
                return Ok(I(p, "Id"));
            });
        }

        static JsonObject CommonContact(JsonObject row)
        {
            return new JsonObject { ["Id"] = I(row, "Id"), ["ContactId"] = S(row, "ContactId"), ["MemberId"] = S(row, "MemberId") };
        }

        static string DeptName(Store s, string code)
        {
            return S(s.T("depts").FirstOrDefault(d => S(d, "Id") == code), "Name");
        }

        /// <summary>ApiConsultation with the names of departments, doctors and the patient filled in.</summary>
        static JsonObject Consultation(Store s, JsonObject k)
        {
            var o = Clone(k);
            var p = FindPatient(s, S(k, "zyh"));
            o["name"] = S(p, "Name");
            o["bedno"] = S(p, "BedNo");
            o["applynum"] = "SQ" + S(k, "conno").Substring(2);
            o["applydepart"] = DeptName(s, S(k, "applydeptcode"));
            o["applydoctor"] = S(s.FindUserByCode(S(k, "applydoctorcode")), "Name");
            o["receivepart"] = DeptName(s, S(k, "receivecode"));
            o["backdoctor"] = S(s.FindUserByCode(S(k, "backdoctorcode")), "Name");
            return o;
        }

        static JsonObject Affiche(HttpContext c, JsonObject a)
        {
            var o = Clone(a);
            int species = I(a, "Species");
            o["SType"] = species.ToString(Inv);
            o["MenuID"] = species.ToString(Inv);
            o["MenuName"] = species == 1 ? "院内通知" : "科室通知";
            o["Oid"] = 8;
            o["ReadStatus"] = "0";
            o["Summary"] = Regex.Replace(S(a, "Contents") ?? "", "<[^>]+>", "");
            var attachments = o["listattchs"].AsArray();
            o["AttachmentId"] = attachments.Count > 0 ? (JsonNode)I(attachments[0], "Id") : null;
            foreach (var x in attachments)
            {
                x["FJPath"] = Abs(c, S(x, "FJPath"));
            }
            return o;
        }

        /// <summary>
        /// The attachment list of a staff-express item from the posted one: rows with an address the
        /// item already has are kept, rows with only a name wait for their upload, others are dropped.
        /// </summary>
        static JsonArray Attachments(JsonObject body, JsonObject old, int id, JsonObject user)
        {
            var list = new JsonArray();
            foreach (var a in (body["Affiches"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                string address = S(a, "Address");
                var kept = old == null || string.IsNullOrEmpty(address) ? null : old["Affiches"].AsArray().OfType<JsonObject>().FirstOrDefault(x => S(x, "Address") == address);
                if (!string.IsNullOrEmpty(address) && kept == null)
                {
                    continue;
                }
                list.Add(new JsonObject
                {
                    ["Id"] = list.Count + 1, ["SSID"] = id, ["AttachSpecies"] = "1", ["FJSX"] = (list.Count + 1).ToString(Inv), ["PersonId"] = S(user, "Code"),
                    ["Name"] = kept != null ? S(kept, "Name") : S(a, "Name"), ["Address"] = kept != null ? address : null, ["CtreateTime"] = S(kept, "CtreateTime") ?? Now()
                });
            }
            return list;
        }
    }
}
