using System;

namespace PocketDoctor
{
    /// <summary>
    /// 日程计划
    /// </summary>
    public class DayPlanEntity
    {
        /// <summary>
        /// 计划名称
        /// </summary>
        public string PlanName { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDate { get; set; }
    }
}
