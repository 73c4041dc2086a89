/*
 * Holds one planned item for a person, with its plan, start and end times as non-nullable DateTime
 * values and its other details as text.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiDayPlan
    {
        
                
        public int Id { get; set; }

        public int Oid { get; set; }

        public string  PersonId { get; set; }

        public DateTime  PlanTime { get; set; }

        public DateTime  BeginTime { get; set; }

        public DateTime  EndTime { get; set; }

        public string  PlanName { get; set; }

        public string PlanInfo { get; set; }

        public string  PlanSpecies { get; set; }

        /// <summary>
        /// Isremind is a string, not a bool; no accepted values are defined here.
        /// </summary>
        public string  Isremind { get; set; }
    }
}
