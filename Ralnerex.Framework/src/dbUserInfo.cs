/*
 * Holds one user's directory details as plain properties; it carries no SQLite attributes, so Id
 * has no primary-key or auto-increment marking.
 */
namespace Ralnerex.Framework
{
    public class dbUserInfo
    {
        public int Id { get; set; }
        public int BId { get; set; }
        public int MemberId { get; set; }
        public int DepartId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Title is an int, so it holds a number rather than text.
        /// </summary>
        public int Title { get; set; }
        public string Note { get; set; }
         public string Cornet { get; set; }
        public string ImageUrl { get; set; }
         public string Tel { get; set; }
        public string Extension { get; set; }
         public string Phone { get; set; }
        public string Email { get; set; }
        public string DepartName { get; set; }
    }
}
