/*
 * Holds one medical order record as a flat bag of settable properties with no behaviour of its
 * own. Only CreatedTime, OneDosage, Price, SortId and ExeCount are not strings, so dates, times
 * and quantities such as CreatedDate, BeginTime, StopDate, ExecuteTime and Quantity arrive as text
 * and must be parsed by whoever uses them.
 */
using System;

namespace Ralnerex.Framework
{
	public class ApiAdvice
	{
        public string Code { get; set; }
        /// <summary>
        /// Non-nullable, so an instance created without a value holds DateTime.MinValue rather than
        /// null.
        /// </summary>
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
        /// <summary>
        /// OneDosage is decimal? while Price below is double?, so any arithmetic combining the two
        /// needs an explicit cast.
        /// </summary>
        public decimal? OneDosage { get; set; }
        public string OneDosageUnit { get; set; }
        public double? Price { get; set; }
        public string Remark { get; set; }
        public int? SortId { get; set; }
        public string Spec { get; set; }
        public string Usage { get; set; }
        /// <summary>
        /// CreatedDate is text kept apart from CreatedTime; nothing here keeps the two in step.
        /// </summary>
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
        /// <summary>
        /// Quantity is text, not a number; parse it before any arithmetic.
        /// </summary>
        public string Quantity { get; set; }
        public string StopDoctorId { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// Nullable, so an unknown execution count stays null instead of reading as 0.
        /// </summary>
        public int? ExeCount { get; set; }
        public string BeginDate { get; set; }
        public string RptFlag { get; set; }
        public string AdStatus { get; set; }
        public string StopFlag { get; set; }
        public string AdContent { get; set; }
        public string NurseType { get; set; }
        public string AdBeginTime { get; set; }
        public string StopDate { get; set; }
        public string StopTime { get; set; }
        public string ExecuteDate { get; set; }
        public string ExecuteTime { get; set; }
        public string ExecutorId { get; set; }
        public string Executor { get; set; }
	}
}
