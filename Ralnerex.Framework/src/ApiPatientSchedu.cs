/*
 * Holds one schedule row as eight strings; its string property DateTime hides the System.DateTime
 * type inside this class.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiPatientSchedu
    {
        public string  DateTime { get; set; }

        public string  Week { get; set; }

        public string  GHDM { get; set; }

        public string  KSDM { get; set; }

        public string  YSDM { get; set; }

        public string  YSMC { get; set; }

        public string  AMStatus { get; set; }

        public string  PMStatus { get; set; }
    }
}
