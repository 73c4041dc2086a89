/*
 * Checks how inpatients, their orders, followed patients and nursing documents are prepared for
 * display. Dates go from yyyyMMdd to yyyy-MM-dd and texts are cut to fit. Sex and care level
 * become colours and icons, records make a round trip through the local table, and a nursing
 * document is rendered as HTML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralnerex.Framework;
using Xamarin.Forms;
using Xunit;

namespace PocketDoctor.Tests.App
{
    // Rules of the inpatient, followed-patient and nursing document jobs.
    public class PatientRulesTests
    {
        [Fact]
        public void InpatientParsesAdmissionDateAndShortensTexts()
        {
            // A six-character name keeps its first five with no mark, and an eight-character
            // diagnosis keeps six plus two dots. The date 20240305 becomes 2024-03-05.
            var patient = new PatientInEntity(new ApiPatient { InHosDate = "20240305", Name = "欧阳小明明明", Diagnosis = "慢性阻塞性肺疾病", Sex = "女", CareLevel = "3800007" });
            Assert.Equal("2024-03-05", patient.InHosDateS);
            Assert.Equal("欧阳小明明", patient.NameSub);
            Assert.Equal("慢性阻塞性肺..", patient.Diagnosiss);
            Assert.Equal(TheColor.WomenColor, patient.SexColor);
            // Care level 3800007 maps to the first-grade icon, and the level survives ParseTodb
            // and a rebuild from the stored record.
            Assert.Equal("nurse_grade_one.png", patient.LevelSource);
            Assert.Equal("nurse_grade_one.png", new PatientInEntity(patient.ParseTodb()).LevelSource);   // read back from the database
            // An empty admission date gives an empty string instead of failing to parse.
            Assert.Equal("", new PatientInEntity(new ApiPatient { InHosDate = "" }).InHosDateS);
        }

        [Fact]
        public void InpatientAdviceNotYetExecutedHasNoExecuteTime()
        {
            // An order with status 0 shows an empty execute time.
            var advice = new PatientInAdviceEntity(new ApiAdvice { AdContent = "血常规 项", CategoryCode = "临时", AdStatus = "0" });
            Assert.Equal("", advice.ExecuteWhen);
        }

        [Fact]
        public void FollowedPatientUsesGenderAndCareType()
        {
            // Type 1 is shown as 住院 and type 2 as 门诊. The sex enum picks the colour and the female
            // or male avatar.
            var inpatient = new PatientFavorEntity(new PatientFavor { Type = 1, Sex = (int)GenderEnum.female, Name = "张三", InHosDate = "20240305" });
            Assert.Equal("住院", inpatient.CareType);
            Assert.Equal("2024-03-05", inpatient.InHosDateS);
            Assert.Equal(TheColor.WomenColor, inpatient.SexColor);
            Assert.Equal("lxr_nv_touxiang_icon", inpatient.SexSource);

            var outpatient = new PatientFavorEntity(new PatientFavor { Type = 2, Sex = (int)GenderEnum.male, Name = "李四", ClinicNo = "M1" });
            Assert.Equal("门诊", outpatient.CareType);
            Assert.Equal("lxr_nan_touxiang_icon", outpatient.SexSource);
            // ParseToPatientOut carries the clinic number across and turns the sex enum back into
            // the text 男.
            Assert.Equal("M1", outpatient.ParseToPatientOut().ClinicNo);
            Assert.Equal("男", outpatient.ParseToPatientOut().Sex);

            // saved to the local table and read back
            Assert.Equal("M1", new PatientFavor(new PatientFavor { Type = 2, ClinicNo = "M1" }.ParseTodb()).Id);
            Assert.Equal("心内一病区", new PatientFavor(new PatientFavor { Type = 1, PatId = "P1", DivisionName = "心内一病区" }.ParseTodb()).DivisionName);
        }

        [Fact]
        public void NurseDocumentTemplateRendersEncodedValuesOnce()
        {
            // One document with one item whose value holds angle brackets, so the table shows
            // whether values are HTML-encoded.
            var grid = new NurseDocGrid
            {
                Model = new ObservableCollection<NurseDocument>
                {
                    new NurseDocument
                    {
                        Date = new DateTime(2024, 3, 5, 8, 0, 0), RecordName = "护理记录", Watermark = "王医生",
                        Item = new List<NurseItem> { new NurseItem { Text = "体温", value = "<37>" } }
                    }
                }
            };
            // The page opens with html and an inline style block. Each record is headed by its
            // time as yyyy-MM-dd HH:mm:ss followed by its name, and the watermark sits in its own
            // div.
            string html = grid.GenerateString();
            Assert.StartsWith("<html>\n<style type=\"text/css\">", html);
            Assert.Contains("<h2>2024-03-05 08:00:00 护理记录</h2>", html);
            Assert.Contains("<td>体温</td>", html);
            Assert.Contains("<td>&lt;37&gt;</td>", html);
            Assert.Contains("<div class=\"watermark\">\n    王医生</div>", html);
            Assert.EndsWith("</html>", html);
            // A second call must give the same text, so output from an earlier call is not added
            // again to the new one.
            Assert.Equal(html, grid.GenerateString());
        }
    }
}
