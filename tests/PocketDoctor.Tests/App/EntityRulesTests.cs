/*
 * Builds entities from API records and asserts the strings, colours and change notices that the
 * pages show. For notices this is the publish time, read colour and attachments; for consultations
 * the time, shortened content and status; and the medical record rows built from a category.
 */
using System;
using System.Collections.Generic;
using Ralnerex.Framework;
using Ralnerex.Framework.MedRecord;
using Xamarin.Forms;
using Xunit;

namespace PocketDoctor.Tests.App
{
    // Display rules of the entities behind the notice, consultation and medical record jobs.
    public class EntityRulesTests
    {
        [Fact]
        public void NoticeShowsPublishTimeStartsUnreadAndRepaintsWhenRead()
        {
            // CreateTimee is the publish time as yyyy/MM/dd HH:mm with zero padding, so 5 March
            // 2024 08:09 gives 2024/03/05 08:09. With no attachments the list is empty rather than
            // null, and the colour starts black.
            var affiche = new AfficheEntity(new ApiAffiche { Title = "通知", CreateTime = new DateTime(2024, 3, 5, 8, 9, 0) });
            Assert.Equal("2024/03/05 08:09", affiche.CreateTimee);
            Assert.Empty(affiche.listattchs);
            Assert.Equal(Color.Black, affiche.color);

            // Setting the colour must raise PropertyChanged exactly once, under the name color, so
            // a bound row repaints when the notice is read.
            var changed = new List<string>();
            affiche.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            affiche.color = Color.FromHex("3F48CC");
            Assert.Equal(new[] { "color" }, changed);

            // An ApiAffiche with no time set gives an empty string.
            Assert.Equal("", new AfficheEntity(new ApiAffiche()).CreateTimee);
            var attach = new AttachmentEntity(new ApiAttachment { FJName = "a.pdf", FJPath = "http://h/a.pdf" });
            Assert.Equal("a.pdf", attach.FJName);
            Assert.Equal("http://h/a.pdf", attach.FJPath);
        }

        [Fact]
        public void ConsultationFormatsTimeAndMapsStatus()
        {
            // The date is reformatted and the time is appended with no separator, so 20240305 and
            // 0930 give 2024/03/050930. Content over 35 characters is cut to 35 plus three dots
            // (40 → 35 + "..."), and status 0 maps to 待接受 in AdvicRed.
            var pending = new ConsultationEntity(new ApiConsultation { reservationdate = "20240305", reservationtime = "0930", content = new string('x', 40), applyStatus = "0" });
            Assert.Equal("2024/03/050930", pending.ConsultationTime);
            Assert.Equal(new string('x', 35) + "...", pending.ContentSub);
            Assert.Equal("待接受", pending.ApplyStatus);
            Assert.Equal(TheColor.AdvicRed, pending.color);

            // Content of one character stays whole, and status 3 maps to 已完成 in green.
            var done = new ConsultationEntity(new ApiConsultation { reservationdate = "20240305", reservationtime = "", content = "短", applyStatus = "3" });
            Assert.Equal("短", done.ContentSub);
            Assert.Equal("已完成", done.ApplyStatus);
            Assert.Equal(Color.Green, done.color);
        }

        [Fact]
        public void MedicalRecordRowComesFromCategory()
        {
            // Every category field is copied as it is, and here TitleSub equals the
            // seven-character Title.
            var row = new MedicalRecordCommon(new SpRecordCategory { Code = "C1", Name = "病程", FullName = "内科---病程", CodeGroup = "1_2", Title = "日常病程记录", Count = 3 });
            Assert.Equal(("C1", "病程", "内科---病程", "1_2", "日常病程记录", 3), (row.Code, row.Name, row.FullName, row.CodeGroup, row.Title, row.Count));
            Assert.Equal("日常病程记录", row.TitleSub);

            // TitleSub can be set on its own, as for a row built without a category, and Title
            // then stays null.
            var merged = new MedicalRecordCommon { TitleSub = "合并显示病程录" };
            Assert.Null(merged.Title);
        }
    }
}
