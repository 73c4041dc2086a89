/*
 * Converts an ApiAdvice order record into a display object. The constructor copies every field one
 * for one, then derives formatted stop, execute and creation time strings and picks a text colour
 * from the order's category and status. The parameterless constructor skips all of this, leaving
 * the derived fields and the colour unset. Stop and execute times come from separate date and time
 * text fields, parsed together as yyyyMMddHHmmss and shown again without seconds.
 */
using Ralnerex.Framework;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PocketDoctor
{
    public class PatientInAdviceEntity
    {
        /// <summary>
        /// Display colour chosen by the constructor from CategoryCode and AdStatus; combinations
        /// not listed there leave it at its default value.
        /// </summary>
        public Color color{ get; set; }

        public PatientInAdviceEntity()
        {
        }

        /// <summary>
        /// Field copies come first because the derived strings and the colour below read the copied
        /// properties, not the ApiAdvice argument.
        /// </summary>
        public PatientInAdviceEntity(ApiAdvice entity)
        {
            Code=entity.Code;
            CreatedTime=entity.CreatedTime;
            Creator=entity.Creator;
            CreatorId=entity.CreatorId;
            GroupId=entity.GroupId;
            Frequency=entity.Frequency;
            ItemCode=entity.ItemCode;
            ItemName=entity.ItemName;
            MoneyCode=entity.MoneyCode;
            MoneyName=entity.MoneyName;
            Name=entity.Name;
            OneDosage=entity.OneDosage;
            OneDosageUnit=entity.OneDosageUnit;
            Price=entity.Price;
            Remark=entity.Remark;
            SortId=entity.SortId;
            Spec=entity.Spec;
            Usage=entity.Usage;
            CreatedDate=entity.CreatedDate;
            DoctorId=entity.DoctorId;
            DoctorName=entity.DoctorName;
            PatId=entity.PatId;
            DivisionCode=entity.DivisionCode;
            SelfProvide=entity.SelfProvide;
            DeptCode=entity.DeptCode;
            DeptName=entity.DeptName;
            LabType=entity.LabType;
            CategoryName=entity.CategoryName;
            BeginTime=entity.BeginTime;
            Desc=entity.Desc;
            CategoryCode=entity.CategoryCode;
            Quantity=entity.Quantity;
            StopDoctorId=entity.StopDoctorId;
            Unit=entity.Unit;
            ExeCount=entity.ExeCount;
            BeginDate=entity.BeginDate;
            RptFlag=entity.RptFlag;
            AdStatus=entity.AdStatus;
            StopFlag=entity.StopFlag;
            AdContent=entity.AdContent;
            NurseType=entity.NurseType;
            AdBeginTime=entity.AdBeginTime;
            StopDate = entity.StopDate;
            StopTime = entity.StopTime;
            ExecuteDate = entity.ExecuteDate;
            ExecuteTime = entity.ExecuteTime;
            ExecutorId = entity.ExecutorId;
            Executor = entity.Executor;
            DateTime dt;
            // Stop date and time are joined and must together match yyyyMMddHHmmss exactly: an
            // eight-digit date plus a six-digit time such as 143005 gives 14 characters. Anything
            // else makes ParseExact throw FormatException out of the constructor. Seconds are
            // dropped, so 143005 shows as 14:30.
            if (!string.IsNullOrEmpty(StopDate) && !string.IsNullOrEmpty(StopTime))
            {
                dt = DateTime.ParseExact(StopDate + StopTime, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                StopWhen = dt.ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                StopWhen = "";
            }

            // Same conversion for the execution time, but here whitespace-only values also count
            // as missing and give an empty string, whereas the stop check above only treats null
            // or empty as missing.
            if (!string.IsNullOrWhiteSpace(ExecuteDate) && !string.IsNullOrWhiteSpace(ExecuteTime))
            {
                dt = DateTime.ParseExact(ExecuteDate + ExecuteTime, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                ExecuteWhen = dt.ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                ExecuteWhen = "";
            }

            // CreatedTime is already a DateTime, so CreateWhen is always filled and needs no parse
            // step.
            dt = CreatedTime;
            CreateWhen = dt.ToString("yyyy/MM/dd HH:mm");
            // For long-term (长期) orders, status 0 maps to black, 2 to blue and 4 to red; any other
            // status keeps the current colour.
            if (!string.IsNullOrEmpty(CategoryCode) && CategoryCode.Equals("长期"))
            {
                switch (AdStatus)
                {
                    case "0":
                        color = TheColor.AdviceBlack;
                        break;
                    case "2":
                        color = TheColor.AdviceBlue;
                        break;
                    case "4":
                        color = TheColor.AdvicRed;
                        break;

                }
            }
            else if (!string.IsNullOrEmpty(CategoryCode) && CategoryCode.Equals("临时"))
            {
                // For temporary (临时) orders, status 0 is black and both 3 and 4 are red, with no
                // case for 2. A null or empty CategoryCode, or any other category, skips colouring
                // entirely.
                switch (AdStatus)
                {
                    case "0":
                        color = TheColor.AdviceBlack;
                        break;
                    case "3":
                        color = TheColor.AdvicRed;
                        break;
                    case "4":
                        color = TheColor.AdvicRed;
                        break;

                }
            }
        }
        public string Code { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }

        public string CreatorId { get; set; }

        public string GroupId { get; set; }

        public string Frequency { get; set; }

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public string MoneyCode { get; set; }

        public string MoneyName { get; set; }

        public string Name { get; set; }

        public decimal? OneDosage { get; set; }

        public string OneDosageUnit { get; set; }

        public double? Price { get; set; }

        public string Remark { get; set; }

        public int? SortId { get; set; }

        public string Spec { get; set; }

        public string Usage { get; set; }

        public string CreatedDate { get; set; }

        public string DoctorId { get; set; }

        public string DoctorName { get; set; }

        public string PatId { get; set; }

        public string DivisionCode { get; set; }

        public string SelfProvide { get; set; }

        public string DeptCode { get; set; }

        public string DeptName { get; set; }

        public string LabType { get; set; }

        public string CategoryName { get; set; }

        public string BeginTime { get; set; }

        public string Desc { get; set; }
        public string CategoryCode { get; set; }

        public string Quantity { get; set; }

        public string StopDoctorId { get; set; }

        public string Unit { get; set; }

        public int? ExeCount { get; set; }

        public string BeginDate { get; set; }

        public string RptFlag { get; set; }

        public string AdStatus { get; set; }

        public string StopFlag { get; set; }

        public string AdContent { get; set; }

        public string NurseType { get; set; }

        public string AdBeginTime { get; set; }
        /// <summary>
        /// Stop and execute date/time pairs stay as raw text; StopWhen and ExecuteWhen hold their
        /// formatted forms, and are empty when either half is missing.
        /// </summary>
        public string StopDate { get; set; }
        public string StopTime { get; set; }

        public string StopWhen { get; set; }

        public string ExecuteDate { get; set; }
        public string ExecuteTime { get; set; }

        public string ExecuteWhen { get; set; }

        public string ExecutorId { get; set; }

        public string Executor { get; set; }

        public string BeginWhen { get; set; }

        public string CreateWhen { get; set; }
    }
}
