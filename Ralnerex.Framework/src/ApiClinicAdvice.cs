/*
 * Holds one prescription line as twelve text properties, so dates, dosage and identifiers all
 * travel as strings and none is validated here.
 */
namespace Ralnerex.Framework
{
    public class ApiClinicAdvice
    {
        public string PrescribeId { get; set; }  //处方id
        public string PrescribeNO { get; set; }  //处方号
        public string PatId { get; set; }  //患者编码
        public string StartDate { get; set; }  //开单日期
        public string DoctortName { get; set; }  //医生名称
        public string Rode { get; set; }  //急诊科室
        public string DrugName { get; set; }  //药品名称
        public string Spec { get; set; }  //规格
        /// <summary>
        /// Dosage is text held apart from Unit; parse it before any arithmetic.
        /// </summary>
        public string Dosage { get; set; }  //剂量
        public string Unit { get; set; }  //单位
        public string Way { get; set; }  //途径
        public string Frequency { get; set; } //频次
    }
}
