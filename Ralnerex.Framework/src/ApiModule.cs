/*
 * Holds text identifiers and settings with a last-login time and a view count; left unset, those
 * two read as DateTime.MinValue and 0.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiModule
    {
        public string  UId { get; set; }

        public string  PId { get; set; }

        public DateTime  LastLogin { get; set; }

        public int  Views { get; set; }

        public string IPAddress { get; set; }

        public string  Setting { get; set; }

        public string  AboutMe { get; set; }
    }
}
