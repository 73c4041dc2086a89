/*
 * SQLite row pairing a module name with an integer RateCount and an AddTime, keyed by an
 * auto-incremented _id.
 */
using System;

namespace Ralnerex.Framework
{
    public class dbModuleDisplay
    {
        [SQLite.PrimaryKey, SQLite.Column("_id"), SQLite.AutoIncrement]
        public int Id { get; set; }

        public string ModuleName { get; set; }

        public int RateCount { get; set; }

        public DateTime AddTime { get; set; }
    }
}
