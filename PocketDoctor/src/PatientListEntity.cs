/*
 * Plain holder for the fields of one patient list row: portrait source, name, sex, age, symptom
 * text and department, all strings.
 */
using Ralnerex.Framework;


namespace PocketDoctor
{
    public class PatientListEntity
    {
        #region 字段
        public string portraitSource { get; set; }
        public string patientName { get; set; }
        public string Sex { get; set; }
        public string Age { get; set; }
        public string patientSymp { get; set; }
        public string patientDept { get; set; }
        #endregion
        #region 构造函数

        public PatientListEntity()
        {
        }
        #endregion
    }
}
