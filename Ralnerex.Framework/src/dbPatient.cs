using SQLite;


namespace Ralnerex.Framework
{
    public class dbPatient
    {
        [PrimaryKey, AutoIncrement]
        [ColumnAttribute("_id")]
        public int Id { get; set; }
        /// <summary>
        /// 床位
        /// </summary>
        public string BedNo { get; set; }
        /// <summary>
        /// 病房
        /// </summary>
        public string RoomNo { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public string Birthday { get; set; }
        /// <summary>
        /// 门诊号
        /// </summary>
        public string ClinicNo { get; set; }
        /// <summary>
        /// 科室代码
        /// </summary>
        public string DeptCode { get; set; }
        /// <summary>
        /// 科室
        /// </summary>
        public string DeptName { get; set; }

        /// <summary>
        /// 病区代码
        /// </summary>
        public string DivisionCode { get; set; }
        /// <summary>
        /// 病区
        /// </summary>
        public string DivisionName { get; set; }

        /// <summary>
        /// 医师工号
        /// </summary>
        public string DoctorId { get; set; }

        /// <summary>
        /// 医师
        /// </summary>
        public string DoctorName { get; set; }

        /// <summary>
        /// 入院日期
        /// </summary>
        public string InHosDate { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 出院日期
        /// </summary>
        public string OutHosDate { get; set; }

        /// <summary>
        /// 病人ID
        /// </summary>
        public string PatId { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 病案号
        /// </summary>
        public string MedicalId { get; set; }

        /// <summary>
        /// 护理等级
        /// </summary>
        public string CareLevel { get; set; }
        /// <summary>
        /// 膳食类型
        /// </summary>
        public string DietType { get; set; }
        /// <summary>
        /// 住院天数
        /// </summary>
        public int DaysInHos { get; set; }
        /// <summary>
        /// 离院天数
        /// </summary>
        public int DaysOutHos { get; set; }

        public int CstCareLevel { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public string Age { get; set; }
        /// <summary>
        /// 护理等级
        /// </summary>
        public string CareName { get; set; }
        /// <summary>
        /// 治疗状态
        /// </summary>
        public string CureStatus { get; set; }
        /// <summary>
        /// 饮食名称
        /// </summary>
        public string DietName { get; set; }
        /// <summary>
        /// 病人类型
        /// </summary>
        public string PatientType { get; set; }
        /// <summary>
        /// 诊断/中医诊断
        /// </summary>
        public string Diagnosis { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal? Balance { get; set; }
        /// <summary>
        /// 药物过敏
        /// </summary>
        public string DrugAllergy { get; set; }
    }    
}
