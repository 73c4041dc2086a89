/*
 * Local SQLite row types for favourite patients and for common contacts, next to a Crypt class
 * that has only an empty constructor. dbPatientFavor and dbCommonContact each use an
 * auto-incremented integer key stored in a column named _id, so the database assigns it on insert.
 * A contact from the server arrives as ApiCommonContact and becomes a row through ParseTodb, which
 * keeps the server id apart from the local key.
 */
using System;
using System.Security.Cryptography;
using Ralnerex.Core;
using SQLite;

namespace Ralnerex.Framework
{
    public class Crypt
    {
        public Crypt()
        { 
        
        }

    }

    /// <summary>
    /// Favourite patient row; dates, ages and times are kept as the strings received, while Balance
    /// is a nullable decimal so an unknown balance stays null instead of 0.
    /// </summary>
    public class dbPatientFavor
    {
        /// <summary>
        /// Leave at 0 on a new object; SQLite.Net fills the auto-increment value on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        public string PatId { get; set; }

        public string ClinicNo { get; set; }

        public string Name { get; set; }

        public int Sex { get; set; }

        // 出生日期
        public string BirthDay { get; set; }

        // 年龄
        public string Age { get; set; }

        // 门诊及住院
        public int Type { get; set; }

        // 床号
        public string BedNo { get; set; }

        // 病房号
        public string RoomNO { get; set; }

        //科室Code
        public string DeptCode { get; set; }

        public string DeptName { get; set; }
    
        //医疗组Code
        public string DivisionCode { get; set; }
    
        public string DivisionName { get; set; } 

        //主治医生编号
        public string DoctorId { get; set; }

        public string DoctorName { get; set; }

        // 入院日期
        public string InHosDate { get; set; }
    
        // 出院日期
        public string OutHosDate { get; set; }

        public string MedicalId { get; set; }
    
        // 护理级别
        public string CareLevel { get; set; }
    
        // 膳食
        public string DietType { get; set; }
    
        public string DieName { get; set; }

        // 病情
        public string CureStatus { get; set; }
    
        public string CareName { get; set; }
    
        public string PatientType { get; set; }
    
        public string Diagnosis { get; set; }
    
        public decimal? Balance { get; set; }
    
        public string DrugAllergy { get; set; }
    
        public string Registration { get; set; }

        public virtual string RegistrationDate { get; set; }
    
        public string RegistrationTime { get; set; }
    
        public string RegistrationNum { get; set; }
    
        // 预约联系人
        public string Contacts { get; set; }
    
        // 预约地址
        public string Address { get; set; }
    
        // 预约联系电话
        public string ContactsTele { get; set; }
    
        // 预约时间
        public string LastVisit { get; set; }

        public int MemberId { get; set; }
    }


    public class ApiCommonContact
    {
        public int Id { get; set; }

        public string ContactId { get; set; }

        public string MemberId { get; set; }

        public dbCommonContact ParseTodb() 
        {
            // Moves the server's Id into ServerId and leaves the local Id at 0, so inserting the
            // result lets the database pick the key; for example, server Id 17 becomes ServerId
            // 17, with Id assigned on insert.
            return new dbCommonContact() 
            {
                ServerId = this.Id,
                ContactId = this.ContactId,
                MemberId = this.MemberId 
            };
        }
    }

    public class dbCommonContact
    {
        [Column("_id"), AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int ServerId { get; set; }

        public string ContactId { get; set; }

        public string MemberId { get; set; }
    }
}
