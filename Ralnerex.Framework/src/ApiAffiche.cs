/*
 * Describes one notice with its title, contents, summary, menu placement and read status, and
 * carries its attachments inline as ApiAttachment objects; ID, Oid and Species are the only
 * non-nullable numbers.
 */
using System;
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiAffiche
    {
        public string  SType { get; set; }

        public int  ID { get; set; }

        public string MenuID { get; set; }

        public int  Oid { get; set; }

        public string Title { get; set; }

        public string Contents { get; set; }

        /// <summary>
        /// dbAfficheStatus reads CreateTime.Value, so a null here makes that conversion throw.
        /// </summary>
        public DateTime? CreateTime { get; set; }

        public string CreatePerson { get; set; }

        public int Species { get; set; }

        public string MenuName { get; set; }

        public string Summary { get; set; }

        public int? AttachmentId { get; set; }

        /// <summary>
        /// Null until assigned, so check it before iterating.
        /// </summary>
        public List<ApiAttachment> listattchs { get; set; }

        public string ReadStatus { get; set; }//键值 

    }
    
}
