/*
 * Row model for a contact group; Id auto-increments in column _id.
 */
using SQLite;

namespace Ralnerex.Framework
{
    public class dbContactGroup 
    {
        [ColumnAttribute("_id")]
        [PrimaryKey,AutoIncrement]
        public int Id { get; set; }

        public string group_name { get; set; }
    }
}
