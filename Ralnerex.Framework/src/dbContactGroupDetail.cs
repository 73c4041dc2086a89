/*
 * Row model whose group_id holds a dbContactGroup Id; its own Id auto-increments in column _id.
 */
using SQLite;

namespace Ralnerex.Framework
{
    public class dbContactGroupDetail 
    {
        [PrimaryKey,AutoIncrement]
        [ColumnAttribute("_id")]
        public int Id { get; set; }

        public string MemberId { get; set; }

        public int group_id { get; set; }

        public int con_id { get; set; }
    }
}
