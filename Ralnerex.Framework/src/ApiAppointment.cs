/*
 * Carries one appointment as eight text fields, filled either through the empty constructor and
 * setters or in one call to the eight-argument constructor.
 */
namespace Ralnerex.Framework
{
    public class ApiAppointment
    {
        public string ClinicNo { get; set; }//就诊卡号
        public string Date { get; set; }//预约日期
        public string Name { get; set; }//患者姓名
        public string Sex { get; set; }//性别
        public string Age { get; set; }//患者年龄
        public string Birthday { get; set; }//生日
        public string TimeType { get; set; }//上午或者下午
        public string Status { get; set; }//预约成功  停诊 就诊 过号

        /// <summary>
        /// Lets callers create an empty instance and set properties afterwards.
        /// </summary>
        public ApiAppointment() { }

        /// <summary>
        /// Arguments map one-to-one in declaration order; nothing is validated or converted, so
        /// null or empty strings are stored exactly as given.
        /// </summary>
        public ApiAppointment(string clinicNo, string date, string name, string sex, string age, string birthday, string timetype, string status)
        {
            this.ClinicNo = clinicNo;
            this.Date = date;
            this.Name = name;
            this.Sex = sex;
            this.Age = age;
            this.Birthday = birthday;
            this.TimeType = timetype;
            this.Status = status;
        }
    }
}
