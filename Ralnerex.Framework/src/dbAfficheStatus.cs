/*
 * Stores a notice's creation time as text in a SQLite row keyed by an auto-incremented _id column.
 */
namespace Ralnerex.Framework
{
    public class dbAfficheStatus
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_id")]
        public int Id { get; set; }
        public string CreateTime { get; set; }

        public dbAfficheStatus() { }

        public dbAfficheStatus(ApiAffiche entity)
        {
            // entity.CreateTime must have a value, since .Value throws InvalidOperationException
            // on null; "F" applies the current culture's full date-and-time pattern.
            this.CreateTime = entity.CreateTime.Value.ToString("F");
        }
    }
}
