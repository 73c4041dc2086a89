/*
 * Describes one division as text fields plus a nullable creation time; Id is a string, not a
 * number.
 */
using Ralnerex.Core;
using System;

namespace Ralnerex.Framework
{
    public class ApiDivision
    {
        public string Addr { get; set; }
        /// <summary>
        /// Nullable, so a missing time stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? CreatedAt { get; set; }
        public string Id { get; set; }
        public string Info { get; set; }
        public string IP { get; set; }
        public string Name { get; set; }
        public string Tel { get; set; }
        public string User { get; set; }
        public string Parent { get; set; }
        public string Flag { get; set; }
    }
}
