/*
 * SQLite row for a memo keyed by an auto-incremented _id, with CreateTime stored as text and PatId
 * naming its patient.
 */
namespace Ralnerex.Framework
{
    public class dbPatientMemo
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_id")]
        public int Id { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public string CreateTime { get; set; }

        public string PatId { get; set; }

    }
}
