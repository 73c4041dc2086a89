/*
 * Holds one reading whose Value is text, unlike ApiTemperature's decimal, with a nullable
 * OperationTime alongside the text Date.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiThermometer
    {
        public int  ID { get; set; }

        public string AdmitNO { get; set; }

        public string  PatientNO { get; set; }

        public string  Code { get; set; }

        /// <summary>
        /// Parse before comparing numerically: as text, "9.5" sorts after "10.2".
        /// </summary>
        public string  Value { get; set; }

        public string OperatorID { get; set; }

        public string  OperatorNo { get; set; }

        public string  OperatorName { get; set; }

        public DateTime? OperationTime { get; set; }

        public string  Date { get; set; }

        public string  OperateTimes { get; set; }

        public string  TemperatureType { get; set; }

        public string  Origin { get; set; }
    }
}
