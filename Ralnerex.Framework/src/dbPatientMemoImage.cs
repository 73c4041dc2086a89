/*
 * SQLite row for one memo image; MemoId holds the owning memo row's Id, and two text paths are
 * stored.
 */
namespace Ralnerex.Framework
{
    public class dbPatientMemoImage
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_id")]
        public int Id { get; set; }

        public int MemoId { get; set; }
        public string ImagePath { get; set; }
        public string ImagePathShink { get; set; }

    }
}
