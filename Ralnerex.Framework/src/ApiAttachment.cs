/*
 * Describes one attachment: Id and SSID are non-nullable integers, Oid is a nullable integer,
 * CreateTime is a nullable DateTime, and every other field is text.
 */
using System;

namespace Ralnerex.Framework
{
    /// <summary>
    /// ApiAffiche keeps a list of these in its listattchs property.
    /// </summary>
    public class ApiAttachment
    {
        public string SType { get; set; }

        public int Id { get; set; }

        public int? Oid { get; set; }

        public int SSID { get; set; }

        public string PersonId { get; set; }

        public string ContentID { get; set; }

        public string FJName { get; set; }

        public string FJSize { get; set; }

        public string FJPath { get; set; }

        public string FJOPath { get; set; }

        public string AttachSpecies { get; set; }

        public string FJSX { get; set; }

        public DateTime? CreateTime { get; set; }

    
    }
}
