/*
 * Training notice record with terse field names, nullable timestamps and a list of
 * ApiAfficheAttach files. Its nullable DateTime fields stay null when not supplied, so display
 * code must handle a missing time.
 */
using System;
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiEmployTrain
    {
        public int Id { get; set; }

        public string zt { get; set; }

        public string nr { get; set; }

        public string lx { get; set; }

        public string lxmc { get; set; }

        public DateTime? tjsj { get; set; }

        public string tjr { get; set; }

        public string tjid { get; set; }

        public string shbz { get; set; }

        public string shr { get; set; }

        public DateTime? hfsj { get; set; }

        public string hfr { get; set; }

        public string hfbz { get; set; }

        public string hfnr { get; set; }

        public DateTime? shsj { get; set; }

        public DateTime? cjsj { get; set; }

        /// <summary>
        /// Has no initializer, so a newly built object holds null here rather than an empty list;
        /// check before iterating.
        /// </summary>
        public List<ApiAfficheAttach> Affiches { get; set; }
    }

    public class ApiAfficheAttach 
    {
        public int Id { get; set; }

        public int SSID { get; set; }

        public string AttachSpecies { get; set; }

        public string FJSX { get; set; }

        public string PersonId { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public DateTime? CtreateTime { get; set; }
    }
}
