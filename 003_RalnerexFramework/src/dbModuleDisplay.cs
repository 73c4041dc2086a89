using System;

namespace Ralnerex.Framework
{
    public class dbModuleDisplay
    {
        [SQLite.Net.Attributes.PrimaryKey, SQLite.Net.Attributes.Column("_id"), SQLite.Net.Attributes.AutoIncrement]
        public int Id { get; set; }

        public string ModuleName { get; set; }

        public int RateCount { get; set; }

        public DateTime AddTime { get; set; }
    }
}
