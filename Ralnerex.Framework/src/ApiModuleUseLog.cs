/*
 * Record of one use of an app module: URL, user code, operation and its content, remark, query
 * condition and the operation time.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiModuleUseLog
    {
        public int Id { get; set; }

        public string Url { get; set; }

        public string UserCode { get; set; }

        public string Operate { get; set; }

        public string OperateContent { get; set; }

        public string Remark { get; set; }

        public string QueryCondition { get; set; }

        public DateTime OperateDate { get; set; }
    }
}
