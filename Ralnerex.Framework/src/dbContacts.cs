/*
 * Holds the sqlite-net row models for contacts and their related tables. dbContacts is the only
 * one whose primary key has no AutoIncrement, so its Id comes from the caller and is the value
 * FGDatabase uses to find and delete contacts. The others auto-assign an Id stored in column _id.
 * dbContactsVersion uses nullable types, so AddTime and IsNow may be stored as NULL.
 */
using System;
using SQLite;
namespace Ralnerex.Framework
{
    /// <summary>
    /// 联系人
    /// </summary>
    [TableAttribute("dbContacts")]
    public class dbContacts
    {
        /// <summary>
        /// Caller-assigned; inserting an Id that already exists fails.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        public int Spe_Id { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public int NumberType { get; set; }

        public string PY { get; set; }

        public string MemberId { get; set; }
    }

    /// <summary>
    /// 扩展属性
    /// </summary>
    public class dbContactsSpecies
    {
        [ColumnAttribute("_id")]
        [AutoIncrement,PrimaryKey]
        public int Id { get; set; }

        public int Spe_Id { get; set; }

        public string Spe_Name { get; set; }

    }

    public class dbContactsSup
    {
        [PrimaryKey]
        [ColumnAttribute("_id")]
        [AutoIncrement]
        public int Id { get; set; }

        public int Spe_Id { get; set; }

        public int Para_Id { get; set; }

        public string Para_Name { get; set; }
    }

    public class dbContactsSupInfo
    {
        [AutoIncrement,PrimaryKey,ColumnAttribute("_id")]
        public int Id { get; set; }

        public int Con_Id { get; set; }

        public int Para_Id { get; set; }

        public string Para_Value { get; set; }

    }

    //联系人版本号
    public class dbContactsVersion
    {
        [PrimaryKey]
        [ColumnAttribute("_id")]
        [AutoIncrement]
        public int Id { get; set; }

        public string Version { get; set; }

        public DateTime? AddTime { get; set; }

        public int? IsNow { get; set; }
    }
}
