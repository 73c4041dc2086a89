namespace Ralnerex.Framework
{
    public class dbPatientMemoImage
    {
        [SQLite.Net.Attributes.PrimaryKey, SQLite.Net.Attributes.AutoIncrement, SQLite.Net.Attributes.Column("_id")]
        public int Id { get; set; }

        public int MemoId { get; set; }
        public string ImagePath { get; set; }
        public string ImagePathShink { get; set; }

    }
}
