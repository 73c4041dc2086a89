/*
 * Refit contract that reads day plans for a date range and saves one plan, both with the caller's
 * Authorization header.
 */
using Ralnerex.Framework;
using PocketDoctor;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace PocketDoctor
{
    /// <summary>
    /// GetDayPlans passes the DateTime values st and et through Refit's URL parameter formatter
    /// into the query string. AddOrUpdateDayPlan sends the entity as the body.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IDayPlanApi
    {
        /// <summary>
        /// 获取表格//1.7.3.090401
        /// </summary>
        [Get("/api/Professional/ApiDayPlan/GetDayPlans?st={st}&et={et}")]
        Task<dbApiMessage<List<DayPlanEntity>>> GetDayPlans(DateTime st, DateTime et, [Header("Authorization")]string authorization);

        /// <summary>
        /// 编辑工作计划//1.7.3.090402
        /// </summary>
        [Post("/api/Professional/ApiDayPlan/UpdateDayPlan")]
        Task<dbApiMessage<int>> AddOrUpdateDayPlan([Body]DayPlanEntity suggestion, [Header("Authorization")]string authorization);
    }
}
