namespace Ralnerex.Framework
{
    /// <summary>
    /// 患者报告单实体
    /// </summary>
    public class ApiPatientInReport
    {

        public string ReportNum { get; set; }//  //报告号
        public string ReportName { get; set; }//  //报告名称
        public string Mzh { get; set; }//  //门诊号
        public string ReportTime { get; set; }//  //报告日期
        public string PatientClass { get; set; }//  病人类别
        public int Flag { get; set; }//  //result：结果，report：报告单 flag如果为1：出院，报告单 如果为3，住院，报告单日期为申请单日期applytime。检查没有出入院区分
        public int IdDanger { get; set; }//  //威胁项目 0/null：非危 1：危   完全由后台完成
        public string sqdh { get; set; }//  //申请单号：报告单flag=3时，数据库返回申请单日期大。不然flag=3时，报告单日期会无报告单 
        public string studyUID { get; set; }
    }
}
