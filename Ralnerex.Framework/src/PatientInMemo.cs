/*
 * Models one page of to-do entries: ApiPatientInMemoo holds the page's items with Count, PageIndex
 * and PageSize, and ApiPatientInMemoTodo describes one entry with its time range, status, privacy
 * flag, linked object and attachments.
 */
using System;
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    /// <summary>
    /// 任务管理
    /// </summary>
    public class ApiPatientInMemoo
    {
        public int Count { get; set; }

        /// <summary>
        /// IsEmpty is text, not bool, and is not derived from Items or Count here.
        /// </summary>
        public string IsEmpty { get; set; }

        /// <summary>
        /// Null until assigned, so check it before iterating.
        /// </summary>
        public List<ApiPatientInMemoTodo> Items { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    public class ApiPatientInMemoTodo
    {

        public string Id { get; set; }

        public string CreatorId { get; set; }

        /// <summary>
        /// Nullable, so an entry without a creation time keeps null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? CreatedAt { get; set; }

        public string BeginDate { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string Begin { get; set; }

        public string End { get; set; }

        /// <summary>
        /// Nullable enum, so a missing status is null rather than the enum's zero value.
        /// </summary>
        public TodoType? EStstus { get; set; }

        /// <summary>
        /// 事件Id
        /// </summary>
        public string IdValue { get; set; }

        public string Title { get; set; }

        public string Desc { get; set; }

        /// <summary>
        /// 是否私密（0：否 1：是）
        /// </summary>
        public int? Private { get; set; }

        public string ObjectType { get; set; }

        public string ObjectId { get; set; }

        public string ObjectName { get; set; }

        /// <summary>
        /// Type and Status are nullable ints and are separate from the EStstus enum; nothing here
        /// keeps them in step.
        /// </summary>
        public int ? Type { get; set; }

        public int ?  Status { get; set; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public List<ApiPatientInMemoAtt> Attachs { get; set; }
    }
}
