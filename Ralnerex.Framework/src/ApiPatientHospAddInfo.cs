namespace Ralnerex.Framework
{
    public class ApiPatientHospAddInfo
    {
        public string PatId { get; set; }
        public string Division { get; set; }//科室
        public string AllergyCode { get; set; }//过敏状态代码（字典HA626里面取)
        public string AllergyValue { get; set; }//过敏原 对多个过敏原进行连接,例如："青霉素､链霉素"
        public string Diagnosis { get; set; } //诊断 若为多个诊断请进行连接,例如："胆囊炎､水肿"

        public string Doctors { get; set; }//医师组 默认是医师名字 后面可加其他人：组长，助手，进修生等 弟1个是主管医师
        public string Phone { get; set; }//电话
        public string Guarder { get; set; }//监护人（字典HA050里面取)
        public string Address { get; set; }//地址
        public string TotalAmount { get; set; }//预交金额度
        public decimal AdvanceAmount { get; set; }//预交累计
        public decimal GuaranteeAmount { get; set; }//担保额度
        public decimal UsedAmount { get; set; }//已用余额 已发生费用
        public string Nurse { get; set; }//护士类型（对应TA001)
    }
}
