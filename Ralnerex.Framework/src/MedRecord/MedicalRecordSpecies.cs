/*
 * Plain data holder for one category: codes, names, a title and a count, all settable without
 * checks.
 */
namespace Ralnerex.Framework.MedRecord
{
    /// <summary>
    /// 病历分类（左侧列表的一项）
    /// </summary>
    public class MedicalRecordSpecies
    {
        public string Code { get; set; }

        public string CodeGroup { get; set; }

        public string FullName { get; set; }

        public string ParentName { get; set; }

        public string Title { get; set; }

        public int Count { get; set; }
    }
}
