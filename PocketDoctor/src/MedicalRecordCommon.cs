/*
 * Display row for a medical-record category, filled from an SpRecordCategory, or left empty by the
 * parameterless constructor for rows set up field by field.
 */
using Ralnerex.Framework.MedRecord;

namespace PocketDoctor
{
    /// <summary>
    /// 病历单据（中间列）
    /// </summary>
    public class MedicalRecordCommon
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string CodeGroup { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// 显示的标题；"合并显示病程录"一行只有此项
        /// </summary>
        public string TitleSub { get; set; }

        public int Count { get; set; }

        public MedicalRecordCommon()
        {
        }

        /// <summary>
        /// A null entity throws before any field is set.
        /// </summary>
        public MedicalRecordCommon(SpRecordCategory entity)
        {
            Code = entity.Code;
            Name = entity.Name;
            FullName = entity.FullName;
            CodeGroup = entity.CodeGroup;
            Title = entity.Title;
            // TitleSub starts as a copy of Title; as a settable property it can then hold a
            // different display title.
            TitleSub = entity.Title;
            Count = entity.Count;
        }
    }
}
