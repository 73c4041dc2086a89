/*
 * Plain data record for an attached file: creator, deletion flag, download count, original name,
 * stored path, extension, size, title, and the type and id of the object it belongs to. Its
 * nullable dates and counts stay null when absent.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiPatientInMemoAtt
    {
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>

        public string CreateId { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>

        public int? Deleted { get; set; }

        public int? Downloads { get; set; }

        public string Extension { get; set; }

        public string Extra { get; set; }

        public string Id { get; set; }

        public string OriginalName { get; set; }

        public string PathName { get; set; }

        public string Size { get; set; }

        public string Title { get; set; }

        public string TodoId { get; set; }

        public string OnjectType { get; set; }
    
        public string ObjectId { get; set; }
    }
}
