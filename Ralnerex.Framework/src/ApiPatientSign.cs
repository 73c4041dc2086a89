/*
 * A patient's vital sign readings together with the value ranges used to grade them, bundled in
 * ApiPatientSignView. Every field is a string, including ages and value bounds, so comparing
 * VitalSignValue with valueFrom and valueTo needs numeric parsing first; as text, "9" sorts after
 * "10".
 */
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiPatientSign
    {
        public string Id { get; set; }

        public string VitalSignId { get; set; }

        public string VitalSignValue { get; set; }

        public string OperateDate { get; set; }
    
        public string isRetest { get; set; } 
    }

    public class ApiPatientSignRange
    {
        public string gradeId { get; set; }

        public string gradeKey { get; set; }

        public string caption { get; set; }

        public string ageFrom { get; set; }

        public string ageTo { get; set; }

        public string valueFrom { get; set; }

        public string valueTo { get; set; }

        public string groupNo { get; set; }

        public string colorConfigKey { get; set; }
    }

    public class ApiPatientSignView
    {
        public List<ApiPatientSign> Signs { get; set; }

        public List<ApiPatientSignRange> Ranges { get; set; }
    }
}
