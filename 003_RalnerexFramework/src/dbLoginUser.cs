using SQLite.Net.Attributes;
namespace Ralnerex.Framework
{
    public class dbLoginUser
    {
        [SQLite.Net.Attributes.Column("_id"), SQLite.Net.Attributes.AutoIncrement, SQLite.Net.Attributes.PrimaryKey]
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
