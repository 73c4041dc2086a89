/*
 * Contact group with its members; each ApiContactGroupMember points back to its group through
 * QunId and records a join date and an IsAgree flag.
 */
using System;
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiContactGroup
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string QunDesc { get; set; }

        public int MemberId { get; set; }

        public DateTime CreateDate { get; set; }

        public int Status { get; set; }
    
        public List<ApiContactGroupMember> Members { get; set; }
    }

    public class ApiContactGroupMember
    {
        public int Id { get; set; }

        /// <summary>
        /// String here, while ApiContactGroup.MemberId is int, so matching the two needs a
        /// conversion.
        /// </summary>
        public string MemberId { get; set; }

        public int QunId { get; set; }

        public string UserName { get; set; }

        public DateTime JoinDate { get; set; }

        public int IsAgree { get; set; }
    }
}
