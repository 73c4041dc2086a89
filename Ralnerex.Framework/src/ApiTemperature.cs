/*
 * Holds one recorded measurement with a decimal Value, text Date, Time and Stamptime, and a
 * non-nullable RecordDate; ID, Value and RecordDate are the only members that are not strings.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiTemperature
    {
        public int  ID { get; set; }
        public string  PatientNo { get; set; }
        public string  Name { get; set; }
        public string  Type { get; set; }
        public string  TypeDetails { get; set; }
        /// <summary>
        /// Decimal keeps readings exact, but an unset Value reads as 0, which cannot be told apart
        /// from a real zero.
        /// </summary>
        public decimal Value { get; set; }
        public string  Operator { get; set; }
        public string  Stamp { get; set; }
        public string  Date { get; set; }
        public string  Time { get; set; }
        public string  WardID { get; set; }
        public string  Stamptime { get; set; }
        public DateTime RecordDate { get; set; }
    }
}
