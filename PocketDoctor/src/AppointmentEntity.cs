/*
 * Turns an ApiAppointment into a flat display object. The converting constructor copies each field
 * and builds two joined strings, while the empty constructor leaves everything null so it can be
 * filled by hand.
 */
using Ralnerex.Framework;

namespace PocketDoctor
{
    public class AppointmentEntity
    {
        public AppointmentEntity()
        {
        }

        public AppointmentEntity(ApiAppointment entity)
        {
            ClinicNo = entity.ClinicNo;
            Date = entity.Date;
            Name = entity.Name;
            Sex = entity.Sex;
            Age = entity.Age;
            // Joined with a single space, as is DateTimeType below, so Sex "M" and Age "30" give
            // "M 30"; a null part adds nothing, leaving just the space.
            SexAge = Sex + " " + Age;
            Birthday=entity.Birthday;
            TimeType = entity.TimeType;
            Status=entity.Status;
            DateTimeType = Date + " " + TimeType;
        }
        public string ClinicNo{ get; set; }//门诊号

        public string Date{ get; set; }//预约日期

        public string Name{ get; set; }//患者姓名
        
        public string Sex{ get; set; }//患者性别

        public string Age{ get; set; }//患者年龄

        public string SexAge{ get; set; }//患者性别年龄

        public string Birthday{ get; set; }//患者生日

        public string TimeType { get; set; }
        public string DateTimeType { get; set; }//预约时间
        public string Status{ get; set; }//就诊状态
        
    }
}
