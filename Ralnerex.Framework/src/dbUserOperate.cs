/*
 * SQLite row pairing a doctor code and a department code, keyed by an auto-increment _id.
 */
using SQLite;

namespace Ralnerex.Framework
{
    public class dbUserOperate
    {
        [PrimaryKey, Column("_id"), AutoIncrement]
        public int Id { get; set; }

		public string DoctorCode { get; set; }

        public string DeptCode { get; set; }
    }
}
