/*
 * Turns one outpatient record into display strings. The record type becomes a Chinese label, and
 * compact date and time digits get separators. RegisterD joins date, time and CurrentProperty into
 * one line. The second constructor does the same without a type and leaves the label empty.
 */
using System;
using Ralnerex.Framework;

namespace PocketDoctor
{
    /// <summary>
    /// 实体类
    /// </summary>
    public class PatientOutInfoEntity
    {
        public ApiClinicType Type { get; set; }

        public string DataItem { get; set; }

        public string ItemNull { get; set; }

        public string ItemImage1 { get; set; }

        public string ItemImage2 { get; set; }

        public string RegisterDate { get; set; }

        public string RegisterTime { get; set; }

        public string RegisterD { get; set; }

        public string CurrentProperty { get; set; } 

        public PatientOutInfoEntity(ApiClinicType type, string itemImage1, string itemImage2, string registerDate, string registerTime, string currentProperty)
        {
            // Any other ApiClinicType value gets an empty label.
            switch (type)
            {
                case ApiClinicType.AClinicDrug:
                    this.DataItem = "取药";
                    break;
                case ApiClinicType.AClinicRecipe:
                    this.DataItem = "处方";
                    break;
                case ApiClinicType.AClinicTest:
                    this.DataItem = "检查";
                    break;
                case ApiClinicType.AClinicReg:
                    this.DataItem = "挂号";
                    break;
                case ApiClinicType.AClinicOrder:
                    this.DataItem = "预约";
                    break;
                default:
                    this.DataItem = "";
                    break;
            }

            this.ItemImage1 = itemImage1;
            this.ItemImage2 = itemImage2;

            // Only strings of at least eight characters are split, e.g. "12345678" becomes
            // "1234-56-78"; the second insert counts the first dash, hence index 7. Null or
            // shorter input is kept as is.
            if (registerDate != null && registerDate.Length > 7)
            {
                registerDate = registerDate.Insert(4, "-");
                registerDate = registerDate.Insert(7, "-");
            }

            // Same for six or more characters: "123456" becomes "12:34:56".
            if (registerTime != null && registerTime.Length > 5)
            {
                registerTime = registerTime.Insert(2, ":");
                registerTime = registerTime.Insert(5, ":");
            }

            this.RegisterDate = registerDate;
            this.RegisterTime = registerTime;
            // Concatenation turns null parts into empty text, so a null date gives " 12:34:56"
            // instead of an exception.
            this.RegisterD = this.RegisterDate + " " + this.RegisterTime;

            this.CurrentProperty = currentProperty;

            // CurrentProperty follows after one more space, e.g. "1234-56-78 12:34:56 x".
            this.RegisterD = this.RegisterD + " " + this.CurrentProperty;

        }

        public PatientOutInfoEntity(string itemImage1, string itemImage2, string registerDate, string registerTime, string currentProperty)
        {
            // Without a type the label is empty; the formatting below matches the first
            // constructor.
            this.DataItem = "" ;

            this.ItemImage1 = itemImage1;
            this.ItemImage2 = itemImage2;

            if (registerDate != null && registerDate.Length > 7)
            {
                registerDate = registerDate.Insert(4, "-");
                registerDate = registerDate.Insert(7, "-");
            }

            if (registerTime != null && registerTime.Length > 5)
            {
                registerTime = registerTime.Insert(2, ":");
                registerTime = registerTime.Insert(5, ":");
            }

            this.RegisterDate = registerDate;
            this.RegisterTime = registerTime;
            this.RegisterD = this.RegisterDate + " " + this.RegisterTime;

            this.CurrentProperty = currentProperty;

            this.RegisterD = this.RegisterD + " " + this.CurrentProperty;
            
        }

    }

}
