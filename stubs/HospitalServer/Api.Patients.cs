// Stand-in hospital server, written from the app's requests: in-patients (lists, signs, orders, reports,
// records, memos, nursing), out-patients, appointments, followed patients and follow-up.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace HospitalServer
{
    public sealed partial class Server
    {
        static readonly string[] FavorKeys = { "Id", "ClinicNo", "PatId", "Name", "Sex", "BirthDay", "Age", "Type", "BedNo", "RoomNO", "DeptCode", "DeptName",
            "DivisionCode", "DivisionName", "DoctorId", "DoctorName", "InHosDate", "OutHosDate", "MedicalId", "CareLevel", "DietType", "DietName", "CureStatus",
            "CareName", "PatientType", "Diagnosis", "Balance", "DrugAllergy", "Registration", "RegistrationDate", "RegistrationTime", "RegistrationNum",
            "Contacts", "Address", "ContactsTele", "LastVisit", "MemberId" };

        static void MapPatients(RouteGroupBuilder api, Store s)
        {
            // My patients (doctor = token user), a department's (needs its permission), or one by id.
            api.MapGet("/api/Professional/ApiCore/GetHospitalPatientByDt", (HttpContext c) =>
            {
                IEnumerable<JsonObject> rows = s.T("inpatients");
                string id = Q(c, "patientId"), dept = Q(c, "depts"), division = Q(c, "division");
                if (id != "")
                {
                    rows = rows.Where(p => S(p, "PatId") == id);
                }
                else
                {
                    if (dept != "")
                    {
                        if (!Depts(s, Me(c)).Any(d => S(d, "DeptCode") == dept))
                        {
                            return Fail("没有该科室的权限");
                        }
                        rows = rows.Where(p => S(p, "DeptCode") == dept);
                    }
                    else
                    {
                        rows = rows.Where(p => S(p, "DoctorId") == S(Me(c), "Code"));
                    }
                    if (division != "")
                    {
                        rows = rows.Where(p => S(p, "DivisionCode") == division);
                    }
                    // in hospital, or discharged since yesterday
                    rows = rows.Where(p => string.IsNullOrEmpty(S(p, "OutHosDate")) || string.CompareOrdinal(S(p, "OutHosDate"), Day(-1)) >= 0);
                }
                return Ok(Arr(rows.OrderBy(p => S(p, "BedNo")).Select(Patient)));
            });

            api.MapGet("/api/Professional/ApiCore/GetPatientOtherInfoById", (HttpContext c) => Ok(Arr(s.T("inpatients")
                .Where(p => S(p, "PatId") == Q(c, "patientId")).Select(p =>
                {
                    var o = Clone(p["Other"].AsObject());
                    o["PatId"] = S(p, "PatId");
                    o["Division"] = S(p, "DivisionName");
                    o["Diagnosis"] = S(p, "Diagnosis");
                    return o;
                }))));

            // Latest reading of each sign, newest first.
            api.MapGet("/api/Professional/ApiNurse/GetLastSignBypatidNew", (HttpContext c) => Ok(Arr(Signs(s, Q(c, "patid"))
                .OrderByDescending(x => S(x, "OperateDate")).GroupBy(x => S(x, "VitalSignId")).Select(g => g.First()))));

            // Orders: type 0 long-term, 1 temporary, 2 discharge; dates yyyyMMdd inclusive; AdStatus -1 all, -2 not stopped.
            api.MapGet("/api/Professional/ApiHIs/GetAllAdvice", (HttpContext c) =>
            {
                string from = Q(c, "startDate"), to = Q(c, "endDate"), status = Q(c, "AdStatus");
                var patient = FindPatient(s, Q(c, "patId"));
                var rows = s.T("advices").Where(a => S(a, "PatId") == Q(c, "patId") && I(a, "Type") == Int(Q(c, "type")))
                    .Select(a => Advice(a, patient))
                    .Where(a => (from == "" || string.CompareOrdinal(S(a, "CreatedDate"), from) >= 0) && (to == "" || string.CompareOrdinal(S(a, "CreatedDate"), to) <= 0))
                    .Where(a => status == "" || status == "-1" || (status == "-2" ? S(a, "StopDate") == "" : S(a, "AdStatus") == status))
                    .OrderBy(a => S(a, "GroupId")).ThenBy(a => S(a, "CreatedTime"));
                return Ok(Arr(rows));
            });

            // In-patient reports of the kinds in types (1 检验, 2 检查, 3 微生物), newest first, pages from 1.
            api.MapGet("/api/Professional/ApiPlugin/GetObservation", (HttpContext c) =>
            {
                string[] kinds = Q(c, "types").Split('|', ',', '_');
                string begin = D8(Q(c, "begin")), end = D8(Q(c, "end"));
                var rows = s.T("reports").Where(r => S(r, "PatId") == Q(c, "patientId") && kinds.Contains(S(r, "Flag")))
                    .Where(r => (begin == "" || string.CompareOrdinal(D8(S(r, "ReportTime")), begin) >= 0) && (end == "" || string.CompareOrdinal(D8(S(r, "ReportTime")), end) <= 0))
                    .OrderByDescending(r => S(r, "ReportTime")).ThenByDescending(r => S(r, "ReportNum"));
                return Ok(Arr(Page(rows, c, "page", "pageSize", 1).Select(Report)));
            });

            api.MapGet("/api/Professional/ApiCis/GetBLVersion", (HttpContext c) =>
                Results.Text(S(FindPatient(s, Q(c, "ZYH")), "EmrVersion") ?? "", "text/plain; charset=utf-8"));

            // The record catalogue (bare list), one entry per document type the patient has.
            api.MapGet("/api/Professional/ApiCis/GetRecordCategoryByPatid", (HttpContext c) =>
            {
                string id = Q(c, "patid");
                var docs = s.T("documents").Where(d => S(d, "PatId") == id).ToList();
                return Json(Arr(s.T("docTypes").Select(t => new { t, list = docs.Where(d => S(d, "DocumentCode") == S(t, "Code")).ToList() })
                    .Where(x => x.list.Count > 0).Select(x =>
                    {
                        var o = Clone(x.t);
                        o["PatId"] = id;
                        o["TableName"] = "EMR_DOC";
                        o["ParentName"] = S(x.t, "FullName");
                        o["Count"] = x.list.Count;
                        o["RecordDate"] = x.list.Min(d => S(d, "CreatedAt"));
                        return o;
                    })));
            });

            // Documents of one type, newest first, pages from 0 of max rows.
            api.MapGet("/api/Professional/ApiCis/GetSpmedicalrecord", (HttpContext c) =>
            {
                string code = Q(c, "code"), name = Q(c, "name");
                var rows = s.T("documents").Where(d => S(d, "PatId") == Q(c, "patid")).Select(d => Document(s, d))
                    .Where(d => code != "" ? S(d, "DocumentCode") == code : S(d, "Name") == name)
                    .OrderByDescending(d => S(d, "CreatedAt"));
                return Ok(Arr(Page(rows, c, "page", "max", 0)));
            });

            api.MapGet("/api/Professional/ApiCis/GetEmrElement", (HttpContext c) =>
                Ok(Arr(s.T("elements").Where(e => S(e, "PatId") == Q(c, "patid")).Select(Clone))));

            // Memos of the patient whose id comes in skip: the user's own and the shared ones.
            api.MapGet("/api/professional/apiCore/GetTodo", (HttpContext c) =>
            {
                var items = s.T("memos").Where(m => S(m, "ObjectId") == Q(c, "skip") && (S(m, "CreatorId") == S(Me(c), "Code") || I(m, "Private") == 0))
                    .OrderByDescending(m => S(m, "CreatedAt")).Select(m =>
                    {
                        var o = Clone(m);
                        foreach (var a in o["Attachs"].AsArray())
                        {
                            a["PathName"] = Abs(c, S(a, "PathName"));
                        }
                        return o;
                    }).ToList();
                return Ok(new JsonObject { ["Count"] = items.Count, ["IsEmpty"] = items.Count == 0 ? "1" : "0", ["Items"] = Arr(items), ["PageIndex"] = 0, ["PageSize"] = items.Count });
            });

            // Weekly temperature sheets from admission to discharge (or today).
            api.MapGet("/api/Professional/ApiCis/GetNurseTemp", (HttpContext c) =>
            {
                string id = Q(c, "patId");
                var from = Date8(Q(c, "inhosDate"), DateTime.Today);
                var to = Date8(Q(c, "outhosDate"), DateTime.Today);
                var list = new JsonArray();
                for (var d = from; d <= to; d = d.AddDays(7))
                {
                    string begin = d.ToString("yyyy-MM-dd", Inv);
                    list.Add(new JsonObject
                    {
                        ["Id"] = list.Count + 1, ["PatId"] = id, ["BeginDate"] = begin, ["CustomName"] = "第" + (list.Count + 1) + "周",
                        ["CustomUrl"] = "/Professionalweb/Plugin/TemperatureNew?patId=" + id + "&beginDate=" + begin + "&DateRY=" + from.ToString("yyyy-MM-dd", Inv)
                    });
                }
                return Ok(list);
            });

            // Chart series of a day, or of the week ending that day (isweek=1); the date key is also read as "?date".
            api.MapGet("/api/Professional/ApiNurse/GetTemperatureByPatId", (HttpContext c) =>
            {
                var day = Date8(Q(c, "?date") != "" ? Q(c, "?date") : Q(c, "date"), DateTime.Today);
                var from = Q(c, "isweek") == "1" ? day.AddDays(-6) : day;
                var patient = FindPatient(s, Q(c, "patId"));
                var rows = Signs(s, Q(c, "patId")).Where(x => new[] { "体温", "复测温度", "呼吸", "脉搏", "血压" }.Contains(S(x, "VitalSignId")))
                    .Where(x => Date8(S(x, "OperateDate"), DateTime.MinValue) >= from && Date8(S(x, "OperateDate"), DateTime.MinValue) <= day)
                    .OrderBy(x => S(x, "OperateDate")).Select(x =>
                    {
                        string name = S(x, "VitalSignId"), when = S(x, "OperateDate");
                        decimal value;
                        decimal.TryParse(S(x, "VitalSignValue").Split(',')[0], NumberStyles.Number, Inv, out value);
                        return new JsonObject
                        {
                            ["ID"] = Int(S(x, "Id")), ["PatientNo"] = S(x, "PatId"), ["Name"] = S(patient, "Name"), ["Type"] = name == "体温" ? "温度" : name,
                            ["TypeDetails"] = S(x, "VitalSignValue"), ["Value"] = value, ["Operator"] = S(patient?["Other"], "Nurse"), ["Stamp"] = when,
                            ["Date"] = when.Substring(0, 10), ["Time"] = when.Substring(11), ["WardID"] = S(patient, "DivisionCode"), ["Stamptime"] = when,
                            ["RecordDate"] = when.Replace(' ', 'T') + ":00"
                        };
                    });
                return Ok(Arr(rows));
            });

            // One sign over the last 7 days with the ranges for the patient's age.
            api.MapGet("/api/Professional/ApiNurse/GetSevenSignBypatidNew", (HttpContext c) =>
            {
                string sign = Q(c, "value");
                double age;
                double.TryParse(Q(c, "age"), NumberStyles.Float, Inv, out age);
                var signs = Signs(s, Q(c, "patid")).Where(x => S(x, "VitalSignId") == sign && string.CompareOrdinal(D8(S(x, "OperateDate")), Day(-6)) >= 0)
                    .OrderBy(x => S(x, "OperateDate")).ToList();
                // this chart reads blood pressure as "systolic/diastolic"
                signs.ForEach(x => x["VitalSignValue"] = S(x, "VitalSignValue").Replace(',', '/'));
                var ranges = s.T("signRanges").Where(r => S(r, "VitalSign") == sign
                    && double.Parse(S(r, "ageFrom"), Inv) <= age && age <= double.Parse(S(r, "ageTo"), Inv)).Select(Clone);
                return Ok(new JsonObject { ["Signs"] = Arr(signs), ["Ranges"] = Arr(ranges) });
            });

            api.MapGet("/api/Professional/Apicis/GetNursePlan", (HttpContext c) =>
                Ok(Arr(s.T("nursePlans").Where(n => S(n, "PatId") == Q(c, "patId")).Select(Clone))));
            api.MapGet("/api/Professional/ApiNurse/GetDocumentListByPatid", (HttpContext c) =>
                Ok(Arr(s.T("nurseDocs").Where(n => S(n, "PatId") == Q(c, "patId")).Select(n => (JsonNode)S(n, "RecordCode")).Distinct())));
            api.MapGet("/api/Professional/ApiNurse/GetDocumentList", (HttpContext c) =>
                Ok(Arr(s.T("nurseDocs").Where(n => S(n, "PatId") == Q(c, "patId") && (Q(c, "documentcode") == "" || S(n, "RecordCode") == Q(c, "documentcode"))).Select(Clone))));
            api.MapGet("/api/Professional/ApiCore/GetAllDivisions", (HttpContext c) =>
                Ok(Arr(s.T("depts").Where(d => S(d, "Name").Contains(Q(c, "key")) || S(d, "Id") == Q(c, "key")).Select(Clone))));

            // Out-patients of the user registered on date, status 2 waiting / 3 seen, by serial, pages from 0.
            api.MapGet("/api/Professional/ApiCore/GetClinicPatientByDto", (HttpContext c) =>
            {
                var rows = s.T("clinic").Where(v => S(v, "DoctorCode") == S(Me(c), "Code") && S(v, "RegistrationDate") == Q(c, "date")
                    && (Q(c, "status") == "" || S(v, "Status") == Q(c, "status"))).OrderBy(v => Int(S(v, "Serial")));
                return Ok(Arr(Page(rows, c, "page", "pagesize", 0).Select(v => Visit(s, v))));
            });

            // The visit and what its prescriptions cost.
            api.MapGet("/api/professional/apihis/GetMedicalRecord", (HttpContext c) =>
            {
                var v = s.T("clinic").FirstOrDefault(x => Q(c, "clinicNo") != "" ? S(x, "ClinicNo") == Q(c, "clinicNo") : S(x, "RegistrationNum") == Q(c, "registerNo"));
                if (v == null)
                {
                    return Fail("未找到就诊记录");
                }
                decimal cost = s.T("prescriptions").Where(p => S(p, "PatId") == S(v, "ClinicNo")).Sum(p => Dec(p, "Fee"));
                return Ok(new JsonObject { ["PatientInfo"] = Visit(s, v), ["Cost"] = cost.ToString("0.00", Inv) });
            });

            // Reports of a clinic number: kinds in types (1_3, 2), within the last days, newest first, pages from 1.
            api.MapGet("/api/professional/apihis/ReportAction", (HttpContext c) =>
            {
                string[] kinds = Q(c, "types").Split('_', '|', ',');
                int days = Int(Q(c, "days"));
                string since = days > 0 ? Day(-days) : "";
                var rows = s.T("reports").Where(r => S(r, "Mzh") == Q(c, "mzh") && kinds.Contains(S(r, "Flag")) && string.CompareOrdinal(D8(S(r, "ReportTime")), since) >= 0)
                    .OrderByDescending(r => S(r, "ReportTime")).ThenByDescending(r => S(r, "ReportNum"));
                return Ok(Arr(Page(rows, c, "page", "pagesize", 1).Select(Report)));
            });

            api.MapGet("/api/professional/apihis/GetMedicationReminder", (HttpContext c) =>
                Ok(Arr(s.T("prescriptions").Where(p => S(p, "PatId") == Q(c, "patid")).Select(Clone))));

            // The user's appointments from today on, by date, pages from 0.
            api.MapGet("/api/Professional/ApiHis/GetClinicAppointment", (HttpContext c) =>
            {
                string today = Day(0, "yyyy/MM/dd");
                var rows = s.T("appointments").Where(a => S(a, "DoctorCode") == S(Me(c), "Code") && string.CompareOrdinal(S(a, "Date"), today) >= 0)
                    .OrderBy(a => S(a, "Date")).ThenBy(a => S(a, "TimeType") == "上午" ? 0 : 1).ThenBy(a => S(a, "ClinicNo"));
                return Ok(Arr(Page(rows, c, "page", "pagesize", 0).Select(Clone)));
            });

            // Followed patients of the user, keyed by (Type, Id).
            api.MapPost("/api/professional/ApiAttentionPatient/AttentionPatientAdd", async (HttpContext c) =>
            {
                var list = await Body(c) as JsonArray;
                if (list == null)
                {
                    return Fail("参数错误");
                }
                var saved = new JsonArray();
                foreach (var f in list.OfType<JsonObject>())
                {
                    var row = new JsonObject();
                    foreach (string k in FavorKeys)
                    {
                        row[k] = f[k]?.DeepClone();
                    }
                    if (string.IsNullOrEmpty(S(row, "Id")))
                    {
                        row["Id"] = I(row, "Type") == 1 ? S(row, "PatId") : S(row, "ClinicNo");
                    }
                    row["MemberId"] = I(Me(c), "MemberId");
                    s.T("favorites").RemoveAll(x => SameFavor(x, row, Me(c)));
                    row["Owner"] = S(Me(c), "Code");
                    s.T("favorites").Add(row);
                    saved.Add(FavorOut(s, row));
                }
                return Ok(saved);
            });
            api.MapPost("/api/professional/ApiAttentionPatient/AttentionPatientdelete", async (HttpContext c) =>
            {
                var list = await Body(c) as JsonArray;
                if (list == null)
                {
                    return Fail("参数错误");
                }
                foreach (var f in list.OfType<JsonObject>())
                {
                    s.T("favorites").RemoveAll(x => SameFavor(x, f, Me(c)));
                }
                return Ok("success");
            });
            api.MapGet("/api/professional/ApiAttentionPatient/GetAttentionPatient", (HttpContext c) =>
                Ok(Arr(s.T("favorites").Where(x => S(x, "Owner") == S(Me(c), "Code")).Select(x => FavorOut(s, x)))));

            // Follow-up: a token for the follow-up pages (a JSON string), and visit registrations.
            api.MapGet("/Api/Professional/FollowUp/GetToken", (HttpContext c) =>
                Json(JsonValue.Create(s.NewToken(Me(c), TimeSpan.FromHours(12)))));
            api.MapPost("/Api/Professional/FollowUp/PutVisitPatient", async (HttpContext c) =>
            {
                var b = await Body(c) as JsonObject ?? new JsonObject();
                int id = s.NextId("followups");
                var row = new JsonObject { ["Id"] = id, ["Owner"] = S(Me(c), "Code"), ["CreateDate"] = Now() };
                foreach (var p in b)
                {
                    row[char.ToUpperInvariant(p.Key[0]) + p.Key.Substring(1)] = p.Value?.DeepClone();
                }
                s.T("followups").Add(row);
                return Json(JsonValue.Create(id.ToString(Inv)));
            });
        }

        static JsonObject FindPatient(Store s, string patId)
        {
            return s.T("inpatients").FirstOrDefault(p => S(p, "PatId") == patId);
        }

        static IEnumerable<JsonObject> Signs(Store s, string patId)
        {
            return s.T("signs").Select((x, i) =>
            {
                var o = Clone(x);
                o["Id"] = (i + 1).ToString(Inv);
                o["isRetest"] = S(x, "isRetest") ?? "0";
                return o;
            }).Where(x => S(x, "PatId") == patId);
        }

        static string Age(string birthday)
        {
            var b = Date8(birthday, DateTime.Today);
            int years = DateTime.Today.Year - b.Year;
            if (b.AddYears(years) > DateTime.Today)
            {
                years--;
            }
            return years + "岁";
        }

        /// <summary>ApiPatient with status (1 admitted today, 2 in hospital, 3 discharged), days, age and balance computed.</summary>
        static JsonObject Patient(JsonObject p)
        {
            var o = Clone(p);
            o.Remove("Other");
            o.Remove("EmrVersion");
            var admitted = Date8(S(p, "InHosDate"), DateTime.Today);
            DateTime? left = string.IsNullOrEmpty(S(p, "OutHosDate")) ? (DateTime?)null : Date8(S(p, "OutHosDate"), DateTime.Today);
            o["CurrentStatus"] = left != null ? 3 : admitted == DateTime.Today ? 1 : 2;
            o["DaysInHos"] = Math.Max(1, ((left ?? DateTime.Today) - admitted).Days);
            o["DaysOutHos"] = left == null ? 0 : (DateTime.Today - left.Value).Days;
            o["Age"] = Age(S(p, "Birthday"));
            var other = p["Other"];
            o["Balance"] = Dec(other, "AdvanceAmount") + Dec(other, "GuaranteeAmount") - Dec(other, "UsedAmount");
            return o;
        }

        static JsonObject Advice(JsonObject a, JsonObject patient)
        {
            var o = Clone(a);
            o["CreatedDate"] = D8(S(a, "CreatedTime"));
            o["BeginDate"] = D8(S(a, "CreatedTime"));
            o["CategoryCode"] = new[] { "长期", "临时", "出院" }[Math.Min(I(a, "Type"), 2)];
            o["Name"] = S(a, "AdContent");
            o["DoctorId"] = S(patient, "DoctorId");
            o["DoctorName"] = S(patient, "DoctorName");
            o["DeptCode"] = S(patient, "DeptCode");
            o["DeptName"] = S(patient, "DeptName");
            foreach (string k in new[] { "StopDate", "StopTime", "ExecuteDate", "ExecuteTime", "Executor" })
            {
                o[k] = S(a, k) ?? "";
            }
            return o;
        }

        /// <summary>A report row as both ApiPatientInReport (IdDanger) and ApiClinicObservation (IsDanger).</summary>
        static JsonObject Report(JsonObject r)
        {
            var o = Clone(r);
            o["IdDanger"] = I(r, "IsDanger");
            o["PatientClass"] = S(r, "PatId") != null ? "住院" : "门诊";
            o["sqdh"] = "SQ" + S(r, "ReportNum").Substring(1);
            o["studyUID"] = S(r, "studyUID") ?? "";
            return o;
        }

        static JsonObject Document(Store s, JsonObject d)
        {
            var o = Clone(d);
            var type = s.T("docTypes").FirstOrDefault(t => S(t, "Code") == S(d, "DocumentCode"));
            var patient = FindPatient(s, S(d, "PatId"));
            o["DocumentName"] = S(type, "Name");
            o["Name"] = S(type, "Name");
            o["HtmlTitle"] = S(type, "Name");
            o["DocumentType"] = "1";
            o["DocumentVersion"] = "1";
            o["ClinicNo"] = S(patient, "ClinicNo");
            o["DeptCode"] = S(patient, "DeptCode");
            o["DeptName"] = S(patient, "DeptName");
            o["CreatotId"] = S(patient, "DoctorId");
            o["LastActorId"] = S(patient, "DoctorId");
            o["CreatorName"] = S(patient, "DoctorName");
            o["LastActTime"] = S(d, "CreatedAt");
            o["HtmlBody"] = "<p>" + System.Net.WebUtility.HtmlEncode(S(d, "ContentText")) + "</p>";
            o["Diahnosis"] = S(patient, "Diagnosis");
            return o;
        }

        static JsonObject Visit(Store s, JsonObject v)
        {
            var o = Clone(v);
            o["Age"] = Age(S(v, "Birthday"));
            o["DeptName"] = S(s.FindUserByCode(S(v, "DoctorCode")), "DepartName");
            foreach (string k in new[] { "DiagnosisName", "Contacts", "Address", "LastVisit" })
            {
                o[k] = S(v, k) ?? "";
            }
            return o;
        }

        static bool SameFavor(JsonObject stored, JsonObject f, JsonObject user)
        {
            string id = string.IsNullOrEmpty(S(f, "Id")) ? (I(f, "Type") == 1 ? S(f, "PatId") : S(f, "ClinicNo")) : S(f, "Id");
            return S(stored, "Owner") == S(user, "Code") && I(stored, "Type") == I(f, "Type") && S(stored, "Id") == id;
        }

        /// <summary>A followed patient, refreshed from the current in-patient or visit row.</summary>
        static JsonObject FavorOut(Store s, JsonObject f)
        {
            var o = Clone(f);
            o.Remove("Owner");
            var now = I(f, "Type") == 1 ? s.T("inpatients").Where(p => S(p, "PatId") == S(f, "Id")).Select(Patient).FirstOrDefault()
                : s.T("clinic").Where(v => S(v, "ClinicNo") == S(f, "Id")).Select(v => Visit(s, v)).FirstOrDefault();
            if (now != null)
            {
                foreach (string k in FavorKeys.Except(new[] { "Id", "Type", "Sex", "MemberId" }).Where(now.ContainsKey))
                {
                    o[k] = now[k]?.DeepClone();
                }
            }
            return o;
        }
    }
}
