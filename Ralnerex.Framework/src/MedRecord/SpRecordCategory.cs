/*
 * Describes one category of record documents found for a patient: its code and name, patient and
 * visit ids, display name, source table, code group, record date, title, parent name and a count.
 */
using System;

namespace Ralnerex.Framework.MedRecord
{
    // [表名]_[单据名称]_[显示]_[查询条件1]_[查询条件2]_[查询条件3]_[查询条件4]
    //              不显示=0  显示=1
    //              患者ID=0  住院号=1   就诊号=2
    //              病历ID=0  住院号=1   就诊号=2
    //              医生ID=0  医生姓名=1
    //              科室ID=0  科室名称=1

    /// <summary>
    /// Sp record category.
    /// </summary>
    public class SpRecordCategory
    {
        /// <summary>
        /// 单据Code
        /// </summary>
        public string Code { get; set; }
         
        /// <summary>
        /// 单据名称.
        /// </summary>
        public string Name { get; set; } 

        /// <summary>
        /// 患者Id
        /// </summary>
        public string PatId { get; set; }

        /// <summary>
        /// 就诊Id
        /// </summary>
        public string MzId { get; set; }

        /// <summary>
        /// 科室名称和单据名称  例如：呼吸病科---血小板计数
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        public string CodeGroup { get; set; }

        /// <summary>
        /// 记录时间
        /// </summary>
        public DateTime RecordDate { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the name of the parent.
        /// </summary>
        /// <value>The name of the parent.</value>
        public string ParentName { get; set; }

        /// <summary>
        /// Plain int with no initializer, so a category built without a count reads 0, which cannot
        /// be told apart from an empty category.
        /// </summary>
        public int Count { get; set; }
    }
}
