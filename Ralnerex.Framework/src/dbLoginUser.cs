/*
 * SQLite row holding a user name and password under an auto-incremented _id key.
 */
using SQLite;
namespace Ralnerex.Framework
{
    public class dbLoginUser
    {
        [SQLite.Column("_id"), SQLite.AutoIncrement, SQLite.PrimaryKey]
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
