/*
 * Carries one consultation request and its reply as text properties, with the request fields first
 * and the receiving department, feedback doctor and status after them. Every date and time is a
 * string, so callers format and parse them themselves.
 */
namespace Ralnerex.Framework
{
    public class ApiConsultation
    {
        /// <summary>
        /// As a fixed-width YYYYMMDD string it sorts correctly as plain text, which holds for
        /// reservationdate as well.
        /// </summary>
        public string applydate { get; set; } //申请日期 YYYYMMDD 
        public string applydepart { get; set; } //申请科室（编码）
        public string applydoctor { get; set; } //申请医师（编码）
        public string applynum { get; set; } //申请单号
        public string bedno { get; set; } //床号
        public string conno { get; set; } //就诊标识
        public string consutype { get; set; } //会诊类型：门诊会诊、住院会诊、科内会诊
        public string content { get; set; } //会诊内容
        public string name { get; set; } //姓名
        public string reservationdate { get; set; } //预约会诊日期YYYYMMDD
        /// <summary>
        /// Four digits in HH24MM form, so "0905" and "1730" compare correctly as text.
        /// </summary>
        public string reservationtime { get; set; } //预约会诊时间HH24MM
        public string zyh { get; set; } //住院号

        public string receivecode { get; set; } //收治科室代码
        public string receivepart { get; set; } //收治科室名称
        public string backdoctorcode { get; set; } //反馈医师代码
        public string backdoctor { get; set; } //反馈医师姓名
        /// <summary>
        /// Unlike the other properties this name is camel-cased.
        /// </summary>
        public string applyStatus { get; set; } //申请状态	


    }
}
