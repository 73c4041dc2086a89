/*
 * Turns one consultation record from the API into a display row for the consultation lists. The
 * constructor copies the raw fields, then derives a shortened reason, a combined date-time string,
 * and a status label and colour from the status code. The parameterless constructor leaves every
 * property unset for callers that fill it themselves. The two status helpers use the same "0" to
 * "4" codes, so a new status must be added to both to get both a label and a colour.
 */
using Ralnerex.Framework;
using Xamarin.Forms;

namespace PocketDoctor
{
    public class ConsultationEntity
    {
        /// <summary>
        /// 申请日期
        /// </summary>
        public string Applydate { get; set; }
        /// <summary>
        /// 申请科室
        /// </summary>
        public string Applydepart { get; set; }
        /// <summary>
        /// 申请医生
        /// </summary>
        public string Applydoctor { get; set; }
        /// <summary>
        /// 申请顺序号
        /// </summary>
        public string Applynum { get; set; }
        /// <summary>
        /// 病人床号
        /// </summary>
        public string Bedno { get; set; }
        /// <summary>
        /// 会诊编号
        /// </summary>
        public string Conno { get; set; }
        /// <summary>
        /// 会诊类型
        /// </summary>
        public string Consutype { get; set; }
        /// <summary>
        /// 会诊原因
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 会诊原因
        /// </summary>
        public string ContentSub { get; set; }

        /// <summary>
        /// 病人姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 预约日期
        /// </summary>
        public string Reservationdate { get; set; }
        /// <summary>
        /// 预约时间
        /// </summary>
        public string Reservationtime { get; set; }
        /// <summary>
        /// 会诊时间
        /// </summary>
        public string ConsultationTime { get; set; }
        /// <summary>
        /// 住院号
        /// </summary>
        public string Zyh { get; set; }

        /// <summary>
        /// Display colour for the status label, chosen by GetApplyStatusColor from the same code
        /// that sets ApplyStatus.
        /// </summary>
        public Color color { get; set; }

        /// <summary>
        /// 受邀科室编码
        /// </summary>
        public string receivecode { get; set; }
        /// <summary>
        /// 受邀科室名称
        /// </summary>
        public string receivepart { get; set; }

        /// <summary>
        /// 受邀人员编码
        /// </summary>
        public string backdoctorcode { get; set; }
        /// <summary>
        /// 受邀人
        /// </summary>
        public string backdoctor { get; set; }

        /// <summary>
        ///申请状态
        /// </summary>
        public string ApplyStatus { get; set; }

        public ConsultationEntity()
        { }

        /// <summary>
        /// Expects a non-null entity whose reservationdate has at least six characters, since
        /// formatTime inserts separators at fixed positions.
        /// </summary>
        public ConsultationEntity(ApiConsultation entity)
        {
            this.Applydate = entity.applydate;
            this.Applydepart = entity.applydepart;
            this.Applydoctor = entity.applydoctor;
            this.Applynum = entity.applynum;
            this.Bedno = entity.bedno;
            this.Conno = entity.conno;
            this.Consutype = entity.consutype;
            this.Content = entity.content;
            // ContentSub is the list preview of the reason: content longer than 35 characters
            // keeps its first 35 and gains "...", so a 50-character reason becomes 38 characters;
            // null or empty content is copied unchanged.
            if (!string.IsNullOrEmpty(entity.content))
            {
                if (entity.content.Length > 35)
                {
                    ContentSub = Content.Substring(0, 35) + "...";
                }
                else
                {
                    ContentSub = entity.content;
                }
            }
            else
            {
                ContentSub = entity.content;
            }
            this.Name = entity.name;
            this.Reservationdate = entity.reservationdate;
            this.Reservationtime = entity.reservationtime;
            // The reformatted date and the time are joined with no separator between them.
            ConsultationTime = formatTime(Reservationdate) + Reservationtime;
            this.Zyh = entity.zyh;
            this.receivecode = entity.receivecode;
            this.receivepart = entity.receivepart;
            this.backdoctorcode = entity.backdoctorcode;
            this.backdoctor = entity.backdoctor;
            this.ApplyStatus = GetApplyStatusText(entity.applyStatus);
            color = GetApplyStatusColor(entity.applyStatus);
        }


        /// <summary>
        /// Inserts "/" at index 4 and then at index 7 of the already lengthened string, so
        /// "YYYYMMDD" becomes "YYYY/MM/DD"; a null string, or one shorter than six characters,
        /// makes Insert throw.
        /// </summary>
        private string formatTime(string timestr)
        {
            timestr = timestr.Insert(4, "/");
            timestr = timestr.Insert(7, "/");
            return timestr;
        }

        /// <summary>
        /// Maps status codes "0" to "4" to pending, accepted, rejected, completed and cancelled
        /// labels; any other code, including null, yields an empty string.
        /// </summary>
        private string GetApplyStatusText(string applyStatus)
        {
            string apply = "";
            switch (applyStatus)
            {
                case "0":  //待接收
                    apply = "待接受";
                    break;
                case "1":
                    apply = "已接受";
                    break;
                case "2":
                    apply = "已拒绝";
                    break;
                case "3":
                    apply = "已完成";
                    break;
                case "4":
                    apply = "已取消";
                    break;
            }

            return apply;
        }



        /// <summary>
        /// Colours for the same codes are red, blue, pink, green and grey for "0" to "4"; an
        /// unknown or null code keeps the black default.
        /// </summary>
        private Color GetApplyStatusColor(string applyStatus)
        {
            Color applycolor = TheColor.AdviceBlack;
            switch (applyStatus)
            {
                case "0":  //待接收
                    applycolor = TheColor.AdvicRed;
                    break;
                case "1":
                    applycolor = TheColor.AdviceBlue;
                    break;
                case "2":
                    applycolor = Color.Pink;
                    break;
                case "3":
                    applycolor = Color.Green;
                    break;
                case "4":
                    applycolor = Color.Gray;
                    break;
            }

            return applycolor;
        }

        
        
    }
}
