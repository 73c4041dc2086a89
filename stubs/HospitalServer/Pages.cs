// Stand-in hospital server, written from the app's requests: the web pages the app opens in its web
// views, plain HTML computed from the data and the URL. They take a Bearer token when one comes but do not
// require it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace HospitalServer
{
    public sealed partial class Server
    {
        sealed class Raw
        {
            public string Html;
        }

        // Report links are signed with lowercase hex HMAC-SHA256 of the report number (in-patient
        // pages with one key, the clinic pages with another; the 检查 page is opened by both).
        static readonly Dictionary<string, string[]> ReportKeys = new Dictionary<string, string[]>
        {
            ["/ProfessionalWeb/Report/ReportDetail"] = new[] { "YOUR_HMAC_KEY" },
            ["/ProfessionalWeb/Report/ReportjcDetail"] = new[] { "YOUR_HMAC_KEY", "HMAC_KEY_PLACEHOLDER" },
            ["/ProfessionalWeb/Report/ReportwsDetail"] = new[] { "YOUR_HMAC_KEY" },
            ["/service/ReportDetail"] = new[] { "HMAC_KEY_PLACEHOLDER" },
            ["/service/ReportjcDetail"] = new[] { "HMAC_KEY_PLACEHOLDER" },
            ["/service/ReportwsDetail"] = new[] { "HMAC_KEY_PLACEHOLDER" }
        };

        static readonly string[] ItemHeads = { "", "项目,结果,单位,提示,参考范围", "项目,内容", "细菌,抗生素,结果" };

        // The sheet pages carry their parameters after '#', which never reaches a server: the page
        // reloads itself with them as the query.
        const string HashToQuery = "<script>var h=location.hash,i=h.indexOf('?');if(i>=0&&!location.search)location.replace(location.pathname+h.substring(i));</script>";

        public static string Sign(string key, string message)
        {
            return Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(message))).ToLowerInvariant();
        }

        static void MapPages(WebApplication app, Store s)
        {
            // 移动决策: 态势 / 门诊 / 住院.
            app.MapGet("/BIWeb/BiView/{page}", (HttpContext c, string page) =>
            {
                var inpatients = s.T("inpatients").Select(Patient).ToList();
                var here = inpatients.Where(p => I(p, "CurrentStatus") != 3).ToList();
                var visits = s.T("clinic").Where(v => S(v, "RegistrationDate") == Day(0)).ToList();
                var depts = s.T("depts");
                if (page == "index1select")
                {
                    return Html("医院运营态势", Para("在院", here.Count, "今日入院", inpatients.Count(p => S(p, "InHosDate") == Day(0)), "今日出院", inpatients.Count(p => S(p, "OutHosDate") == Day(0)),
                        "今日门诊", visits.Count, "已就诊", visits.Count(v => S(v, "Status") == "3"))
                        + Table("科室,在院,今日入院,今日出院", depts.Select(d => new object[] { S(d, "Name"), here.Count(p => S(p, "DeptCode") == S(d, "Id")),
                            inpatients.Count(p => S(p, "DeptCode") == S(d, "Id") && S(p, "InHosDate") == Day(0)), inpatients.Count(p => S(p, "DeptCode") == S(d, "Id") && S(p, "OutHosDate") == Day(0)) })));
                }
                if (page == "index2select")
                {
                    return Html("门诊运营", Para("今日挂号", visits.Count, "未来7天预约", s.T("appointments").Count(a => string.CompareOrdinal(S(a, "Date"), Day(0, "yyyy/MM/dd")) >= 0 && string.CompareOrdinal(S(a, "Date"), Day(7, "yyyy/MM/dd")) <= 0))
                        + Table("医生,科室,挂号,已就诊,候诊,处方金额", visits.GroupBy(v => S(v, "DoctorCode")).Select(g => new object[] { S(s.FindUserByCode(g.Key), "Name"), S(s.FindUserByCode(g.Key), "DepartName"),
                            g.Count(), g.Count(v => S(v, "Status") == "3"), g.Count(v => S(v, "Status") == "2"),
                            s.T("prescriptions").Where(p => g.Any(v => S(v, "ClinicNo") == S(p, "PatId"))).Sum(p => Dec(p, "Fee")).ToString("0.00", Inv) })));
                }
                if (page == "index3select")
                {
                    return Html("住院运营", Table("病区,在院,特级护理,一级护理,平均住院日", here.GroupBy(p => S(p, "DivisionName")).Select(g => new object[] { g.Key, g.Count(),
                        g.Count(p => S(p, "CareLevel") == "3800003"), g.Count(p => S(p, "CareLevel") == "3800007"), g.Average(p => I(p, "DaysInHos")).ToString("0.0", Inv) })));
                }
                return Html("页面不存在", "", 404);
            });

            // 先进评选: candidates by votes; &vote=id casts the caller's vote once per candidate.
            app.MapGet("/ProfessionalWeb/Vote/VoteList", (HttpContext c) =>
            {
                string voter = Q(c, "appuserid"), note = "";
                if (Q(c, "vote") != "")
                {
                    var who = s.T("candidates").FirstOrDefault(x => S(x, "Id") == Q(c, "vote"));
                    var voters = who?["Voters"] as JsonArray;
                    if (who == null) note = "候选人不存在";
                    else if (voter == "") note = "请先登录";
                    else if (voters != null && voters.Any(v => (string)v == voter)) note = "您已为" + S(who, "Name") + "投过票";
                    else
                    {
                        if (voters == null) who["Voters"] = voters = new JsonArray();
                        voters.Add(voter);
                        who["Votes"] = I(who, "Votes") + 1;
                        note = "投票成功";
                    }
                }
                string self = "?id=-1&agentid=-1&appuserid=" + Uri.EscapeDataString(voter) + "&appusername=" + Uri.EscapeDataString(Q(c, "appusername"));
                return Html("先进评选", Para("投票人", Q(c, "appusername")) + Para(note) + Table("候选人,科室,事迹,票数,", s.T("candidates").OrderByDescending(x => I(x, "Votes"))
                    .Select(x => new object[] { S(x, "Name"), S(x, "Dept"), S(x, "Deeds"), I(x, "Votes"), Link(self + "&vote=" + S(x, "Id"), "投票") })));
            });

            // 个人消息 (also the push-notification page): group messages to the caller, then notices.
            app.MapGet("/ProfessionalWeb/Message/Index", (HttpContext c) =>
            {
                var u = s.UserOf(c);
                string mine = u == null ? Para("未登录，仅显示院内通知") : Table("时间,来自,群组,内容", s.T("groupMessages").Where(m => S(m, "To") == S(u, "MemberId"))
                    .OrderByDescending(m => I(m, "Id")).Select(m => new object[] { S(m, "SentAt"), S(m, "From"), S(m, "GroupName"), S(m, "Content") }));
                return Html("个人消息", mine + "<h4>院内通知</h4>" + Table("时间,标题,发布", s.T("affiches").OrderByDescending(a => S(a, "CreateTime")).Take(5)
                    .Select(a => new object[] { S(a, "CreateTime").Replace('T', ' '), S(a, "Title"), S(a, "CreatePerson") })));
            });

            // 365党员志愿服务: activities and sign-up (&join=id) for userCode.
            Func<HttpContext, bool, IResult> volunteer = (c, mine) =>
            {
                var u = Q(c, "userCode") != "" ? s.FindUserByCode(Q(c, "userCode")) : s.UserOf(c);
                string code = S(u, "Code"), note = "";
                var task = s.T("volunteer").FirstOrDefault(t => S(t, "Id") == Q(c, "join"));
                if (task != null)
                {
                    var signed = task["Signed"].AsArray();
                    if (u == null) note = "请先登录";
                    else if (signed.Any(x => (string)x == code)) note = "您已报名";
                    else if (signed.Count >= I(task, "Quota")) note = "名额已满";
                    else
                    {
                        signed.Add(code);
                        note = "报名成功";
                    }
                }
                return Html(mine ? "我的志愿服务" : "365党员志愿服务", Para("党员", S(u, "Name") ?? "未登录") + Para(note) + Table("活动,日期,地点,已报名,", s.T("volunteer")
                    .Where(t => !mine || t["Signed"].AsArray().Any(x => (string)x == code)).OrderBy(t => S(t, "Date")).Select(t => new object[] {
                        S(t, "Title"), S(t, "Date"), S(t, "Place"), t["Signed"].AsArray().Count + "/" + S(t, "Quota"),
                        t["Signed"].AsArray().Any(x => (string)x == code) ? (object)"已报名" : Link("?userCode=" + code + "&join=" + S(t, "Id"), "报名") })));
            };
            app.MapGet("/ProfessionalWeb/Political/Index", (HttpContext c) => volunteer(c, false));
            app.MapGet("/ekdj/web/renwulist.jsp", (HttpContext c) => volunteer(c, false));
            app.MapGet("/ekdj/web/mylist.jsp", (HttpContext c) => volunteer(c, true));

            // 手术排班 of the surgeon zjdm from today on.
            app.MapGet("/professionalweb/operate/operateinfo", (HttpContext c) => Html("手术排班 " + S(s.FindUserByCode(Q(c, "zjdm")), "Name"),
                Table("日期,时间,手术间,患者,手术,状态", s.T("operations").Where(o => S(o, "Surgeon") == Q(c, "zjdm") && string.CompareOrdinal(S(o, "Date"), Day(0, "yyyy-MM-dd")) >= 0)
                    .OrderBy(o => S(o, "Date") + S(o, "Time")).Select(o => new object[] { S(o, "Date"), S(o, "Time"), S(o, "Room"), S(o, "PatientName"), S(o, "Operation"), S(o, "Status") }))));

            // OA home: userCode is Base64 of the staff code followed by "ekyy".
            app.MapGet("/defaultroot/homePage/index.controller", (HttpContext c) =>
            {
                string code;
                try
                {
                    code = Encoding.UTF8.GetString(Convert.FromBase64String(Q(c, "userCode").Replace(' ', '+')));
                }
                catch (FormatException)
                {
                    code = "";
                }
                var u = code.EndsWith("ekyy") ? s.FindUserByCode(code.Substring(0, code.Length - 4)) : null;
                if (u == null)
                {
                    return Html("OA系统", Para("用户验证失败"), 403);
                }
                return Html("OA系统", Para("欢迎您", S(u, "Name"), S(u, "DepartName")) + Para("待回复的直通车", s.T("trains").Count(t => S(t, "tjid") == S(u, "Code") && S(t, "hfbz") == "0"))
                    + "<h4>最新公告</h4>" + Table("时间,标题", s.T("affiches").OrderByDescending(a => S(a, "CreateTime")).Take(5).Select(a => new object[] { S(a, "CreateTime").Replace('T', ' '), S(a, "Title") })));
            });

            // Follow-up (VisitHost): the doctor's discharged and registered patients; one patient's plan.
            app.MapGet("/Visit/doctorpatientsolution", (HttpContext c) =>
            {
                string doctor = Q(c, "doctorid");
                var rows = s.T("inpatients").Where(p => S(p, "DoctorId") == doctor && !string.IsNullOrEmpty(S(p, "OutHosDate")))
                    .Select(p => new object[] { S(p, "Name"), "出院", S(p, "Diagnosis"), S(p, "OutHosDate"), Link("/Visit/PatientSolution?pId=" + S(p, "PatId") + "&doctorId=" + doctor, "方案") })
                    .Concat(s.T("followups").Where(f => S(f, "DoctorId") == doctor || S(f, "Owner") == doctor)
                        .Select(f => new object[] { S(f, "PatientName"), I(f, "Type") == 1 ? "门诊" : "住院", S(f, "Diagnosis"), D8(S(f, "CreateDate")), "" }));
                return Html("随访管理 " + S(s.FindUserByCode(doctor), "Name"), Table("患者,类型,诊断,日期,", rows));
            });
            app.MapGet("/Visit/PatientSolution", (HttpContext c) =>
            {
                var p = FindPatient(s, Q(c, "pId"));
                if (p == null)
                {
                    return Html("随访方案", Para("患者不存在"), 404);
                }
                var from = Date8(S(p, "OutHosDate"), DateTime.Today);
                return Html("随访方案 " + S(p, "Name"), Para("诊断", S(p, "Diagnosis"), "出院", S(p, "OutHosDate")) + Table("随访,日期,方式", new[] { 7, 30, 90 }
                    .Select((d, i) => new object[] { "第" + (i + 1) + "次", from.AddDays(d).ToString("yyyy-MM-dd", Inv), i == 0 ? "电话" : "门诊复查" })));
            });

            // Medical records: documents whose code starts with code, named name ("%" = all), at most max;
            // the mobile_info header carries the same as <p>key|value</p> pairs.
            app.MapGet("/ProfessionalWeb/Cis/ViewMedicalRecords", (HttpContext c) =>
            {
                var p = FindPatient(s, Q(c, "patid"));
                if (p == null)
                {
                    return Html("病历", Para("患者不存在"), 404);
                }
                string code = Q(c, "code"), name = Q(c, "name");
                var docs = s.T("documents").Where(d => S(d, "PatId") == S(p, "PatId")).Select(d => Document(s, d))
                    .Where(d => S(d, "DocumentCode").StartsWith(code) && (name == "%" || name == "" || S(d, "Name") == name))
                    .OrderBy(d => S(d, "CreatedAt")).Take(Int(Q(c, "max"), 10)).ToList();
                c.Response.Headers["mobile_info"] = Uri.EscapeDataString("<p>患者|" + S(p, "Name") + "</p><p>住院号|" + S(p, "PatId") + "</p><p>科室|" + S(p, "DeptName") + "</p><p>文书|" + docs.Count + "</p>");
                return Html(S(p, "Name") + " 病历", Documents(docs));
            });
            app.MapGet("/professionalweb/Cis/ViewBL5Html", (HttpContext c) =>
            {
                string ws = Q(c, "WSID");
                var codes = s.T("docTypes").Where(t => ws == "ALLBCLEMR10" ? S(t, "CodeGroup") == "B01" : S(t, "MzId") == ws).Select(t => S(t, "Code")).ToList();
                var docs = s.T("documents").Where(d => S(d, "PatId") == Q(c, "patID") && codes.Contains(S(d, "DocumentCode"))).Select(d => Document(s, d)).OrderBy(d => S(d, "CreatedAt")).ToList();
                return Html(ws == "ALLBCLEMR10" ? "病程记录" : docs.Select(d => S(d, "Name")).FirstOrDefault() ?? "病历", Documents(docs));
            });

            foreach (var kv in ReportKeys)
            {
                string[] keys = kv.Value;
                app.MapGet(kv.Key, (HttpContext c) => ReportPage(s, c, keys));
            }

            // 门诊预约明细 of doctor zjdm between two yyyy/MM/dd dates.
            app.MapGet("/ProfessionalWeb/Appointment/Appointment", (HttpContext c) =>
            {
                string from = D8(Q(c, "startDate")), to = D8(Q(c, "endDate"));
                var rows = s.T("appointments").Where(a => S(a, "DoctorCode") == Q(c, "zjdm") && string.CompareOrdinal(D8(S(a, "Date")), from) >= 0 && (to == "" || string.CompareOrdinal(D8(S(a, "Date")), to) <= 0))
                    .GroupBy(a => S(a, "Date")).OrderBy(g => g.Key).Select(g => new object[] { g.Key, g.Count(a => S(a, "TimeType") == "上午"), g.Count(a => S(a, "TimeType") == "下午"),
                        g.Count(a => S(a, "Status") == "停诊"), g.Count() }).ToList();
                return Html("门诊预约统计", Para(Q(c, "startDate"), "至", Q(c, "endDate"), "共", rows.Sum(r => (int)r[4]), "人") + Table("日期,上午,下午,停诊,合计", rows));
            });

            // 交班: the department on a date, and the doctor's own patients.
            app.MapGet("/ProfessionalWeb/Logbook/Logbook", (HttpContext c) =>
            {
                string day = Q(c, "DateTiem") != "" ? D8(Q(c, "DateTiem")) : Day(0);
                var ward = s.T("inpatients").Where(p => S(p, "DeptCode") == Q(c, "DepartId") && string.CompareOrdinal(S(p, "InHosDate"), day) <= 0
                    && (string.IsNullOrEmpty(S(p, "OutHosDate")) || string.CompareOrdinal(S(p, "OutHosDate"), day) >= 0)).Select(Patient).ToList();
                var danger = s.T("reports").Count(r => r["PatId"] != null && ward.Any(p => S(p, "PatId") == S(r, "PatId")) && I(r, "IsDanger") == 1 && D8(S(r, "ReportTime")) == day);
                return Html("交接班 " + DeptName(s, Q(c, "DepartId")) + " " + day,
                    Para("在院", ward.Count(p => S(p, "OutHosDate") != day), "新入院", ward.Count(p => S(p, "InHosDate") == day), "出院", ward.Count(p => S(p, "OutHosDate") == day),
                        "特级护理", ward.Count(p => S(p, "CareLevel") == "3800003"), "危急值", danger)
                    + Table("床号,姓名,诊断,状态,护理,最近体温", ward.Where(p => S(p, "DoctorId") == Q(c, "DoctorId")).Select(p => new object[] { S(p, "BedNo"), S(p, "Name"), S(p, "Diagnosis"),
                        new[] { "", "新入院", "在院", "出院" }[I(p, "CurrentStatus")], S(p, "CareName"),
                        Signs(s, S(p, "PatId")).Where(x => S(x, "VitalSignId") == "体温").OrderByDescending(x => S(x, "OperateDate")).Select(x => S(x, "VitalSignValue")).FirstOrDefault() })));
            });

            // 体温单: a week from beginDate; DateRY is the admission date.
            app.MapGet("/Professionalweb/Plugin/TemperatureNew", (HttpContext c) =>
            {
                var p = FindPatient(s, Q(c, "patId"));
                return p == null ? Html("体温单", Para("患者不存在"), 404)
                    : Html(S(p, "Name") + " 体温单", SignWeek(s, p, Date8(Q(c, "beginDate"), DateTime.Today), Date8(Q(c, "DateRY"), Date8(S(p, "InHosDate"), DateTime.Today))));
            });
            app.MapGet("/ewellPatientinfo/common/index_sheet.html", (HttpContext c) =>
            {
                string title = Q(c, "appCode") == "emergencyNursing" ? "急诊护理" : "护理记录";
                if (!c.Request.QueryString.HasValue)
                {
                    return Html(title, Para("加载中") + HashToQuery);
                }
                var p = s.T("inpatients").FirstOrDefault(x => S(x, "PatId") == Q(c, "mrn") || S(x, "MedicalId") == Q(c, "patientId"));
                if (p == null)
                {
                    return Html(title, Para("患者不存在"), 404);
                }
                string id = S(p, "PatId");
                return Html(title + " " + S(p, "Name"), Para("床号", S(p, "BedNo"), "病区", S(p, "DivisionName"), "护理", S(p, "CareName"))
                    + "<h4>护理计划</h4>" + Table("日期,护理问题,护理措施,目标,护士", s.T("nursePlans").Where(n => S(n, "PatId") == id)
                        .Select(n => new object[] { S(n, "NurseDate"), S(n, "NurseProblem"), S(n, "NurseMeasures"), S(n, "Target"), S(n, "NurseName") }))
                    + "<h4>护理文书</h4>" + Table("日期,文书,项目", s.T("nurseDocs").Where(n => S(n, "PatId") == id)
                        .Select(n => new object[] { S(n, "Date").Replace('T', ' '), S(n, "RecordName"), string.Join("；", n["Item"].AsArray().Select(x => S(x, "Text") + "：" + S(x, "value"))) })));
            });
            app.MapGet("/vitalsigns/common/index_sheet.html", (HttpContext c) =>
            {
                if (!c.Request.QueryString.HasValue)
                {
                    return Html("体温单", Para("加载中") + HashToQuery);
                }
                var p = s.T("inpatients").FirstOrDefault(x => S(x, "PatId") == Q(c, "mrn") || S(x, "ClinicNo") == Q(c, "mrn"));
                return p == null ? Html("体温单", Para("患者不存在"), 404)
                    : Html(S(p, "Name") + " 体温单", SignWeek(s, p, DateTime.Today.AddDays(-6), Date8(S(p, "InHosDate"), DateTime.Today)));
            });

            // Help manual: helpdoc.html lists the pages 1.html … n.html.
            app.MapGet("/app/yg/doc/{file}", (HttpContext c, string file) =>
            {
                var help = s.T("help");
                if (file.Equals("helpdoc.html", StringComparison.OrdinalIgnoreCase))
                {
                    return Html("帮助手册", "<ul>" + string.Concat(help.Select((h, i) => "<li>" + Link((i + 1) + ".html", S(h, "Title")).Html + "</li>")) + "</ul>");
                }
                int n = Int(Path.GetFileNameWithoutExtension(file));
                return n < 1 || n > help.Count ? Html("帮助手册", Para("页面不存在"), 404)
                    : Html(S(help[n - 1], "Title") + "帮助手册", Para(S(help[n - 1], "Text")) + Link("helpdoc.html", "目录").Html);
            });

            // 危急值: critical reports, newest first (of the caller's departments when a token comes).
            app.MapGet("/ProfessionalWeb/Critical/CriticalList", (HttpContext c) =>
            {
                var u = s.UserOf(c);
                var depts = u == null ? null : Depts(s, u).Select(d => S(d, "DeptCode")).ToList();
                var rows = s.T("reports").Where(r => I(r, "IsDanger") == 1).Select(r => new { r, p = FindPatient(s, S(r, "PatId")), v = s.T("clinic").FirstOrDefault(v => S(v, "ClinicNo") == S(r, "Mzh")) })
                    .Where(x => depts == null || (x.p != null && depts.Contains(S(x.p, "DeptCode"))) || (x.v != null && S(x.v, "DoctorCode") == S(u, "Code")))
                    .OrderByDescending(x => S(x.r, "ReportTime")).Select(x => new object[] { S(x.r, "ReportTime"), S(x.p ?? x.v, "Name"), x.p != null ? "住院" : "门诊", S(x.r, "ReportName"),
                        string.Join("；", Items(s, x.r).Where(i => i.Count > 3 && (string)i[3] != "").Select(i => (string)i[0] + " " + (string)i[1] + (string)i[3])) });
                return Html("危急值", Table("时间,患者,类型,报告,异常项目", rows));
            });
        }

        static IResult ReportPage(Store s, HttpContext c, string[] keys)
        {
            string id = Q(c, "id");
            if (!keys.Any(k => Sign(k, id) == Q(c, "sign").ToLowerInvariant()))
            {
                return Html("报告", Para("签名验证失败"), 403);
            }
            var r = s.T("reports").FirstOrDefault(x => S(x, "ReportNum") == id);
            if (r == null)
            {
                return Html("报告", Para("报告不存在"), 404);
            }
            var who = (JsonNode)FindPatient(s, S(r, "PatId")) ?? s.T("clinic").FirstOrDefault(v => S(v, "ClinicNo") == S(r, "Mzh"));
            int flag = Math.Min(Math.Max(I(r, "Flag"), 1), 3);
            return Html(S(r, "ReportName"), Para("患者", S(who, "Name"), "报告单号", id, "报告时间", S(r, "ReportTime"))
                + (S(r, "studyUID") != null ? Para("影像", S(r, "studyUID")) : "")
                + Table(ItemHeads[flag], Items(s, r).Select(i => i.Select(x => (object)(string)x).ToArray())));
        }

        static IEnumerable<JsonArray> Items(Store s, JsonObject report)
        {
            var t = s.T("reportItems").FirstOrDefault(x => S(x, "ReportName") == S(report, "ReportName"));
            return t == null ? Enumerable.Empty<JsonArray>() : t["Items"].AsArray().OfType<JsonArray>();
        }

        static string Documents(List<JsonObject> docs)
        {
            return docs.Count == 0 ? Para("暂无文书") : string.Concat(docs.Select(d => "<h4>" + E(S(d, "Name")) + "　" + E(S(d, "CreatedAt").Replace('T', ' ')) + "　" + E(S(d, "CreatorName")) + "</h4>" + S(d, "HtmlBody")));
        }

        /// <summary>Seven days of the day's last reading of each sign, with the day in hospital.</summary>
        static string SignWeek(Store s, JsonObject p, DateTime begin, DateTime admitted)
        {
            var signs = Signs(s, S(p, "PatId")).ToList();
            string[] names = { "体温", "脉搏", "呼吸", "血压", "体重" };
            return Para("床号", S(p, "BedNo"), "住院号", S(p, "PatId"), "入院", admitted.ToString("yyyy-MM-dd", Inv)) + Table("日期,住院天数,体温,脉搏,呼吸,血压,体重", Enumerable.Range(0, 7).Select(i => begin.AddDays(i))
                .Select(d => new object[] { d.ToString("yyyy-MM-dd", Inv), d < admitted ? "" : ((d - admitted).Days + 1).ToString(Inv) }.Concat(names.Select(n => (object)signs
                    .Where(x => S(x, "VitalSignId") == n && D8(S(x, "OperateDate")) == d.ToString("yyyyMMdd", Inv)).OrderBy(x => S(x, "OperateDate")).Select(x => S(x, "VitalSignValue").Replace(',', '/')).LastOrDefault())).ToArray()));
        }

        static IResult Html(string title, string body, int status = 200)
        {
            return Results.Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>" + E(title) + "</title></head><body><h3>"
                + E(title) + "</h3>" + body + "</body></html>", "text/html; charset=utf-8", null, status);
        }

        static string E(object x)
        {
            return x is Raw r ? r.Html : WebUtility.HtmlEncode(x?.ToString() ?? "");
        }

        static Raw Link(string href, string text)
        {
            return new Raw { Html = "<a href=\"" + WebUtility.HtmlEncode(href) + "\">" + E(text) + "</a>" };
        }

        static string Para(params object[] parts)
        {
            return parts.All(x => x == null || x.ToString() == "") ? "" : "<p>" + string.Join("　", parts.Select(E)) + "</p>";
        }

        static string Table(string heads, IEnumerable<object[]> rows)
        {
            var list = rows.ToList();
            if (list.Count == 0)
            {
                return Para("暂无数据");
            }
            return "<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\"><tr>" + string.Concat(heads.Split(',').Select(h => "<th>" + E(h) + "</th>")) + "</tr>"
                + string.Concat(list.Select(r => "<tr>" + string.Concat(r.Select(x => "<td>" + E(x) + "</td>")) + "</tr>")) + "</table>";
        }
    }
}
