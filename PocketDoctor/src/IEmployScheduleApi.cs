/*
 * Refit contract for one schedule lookup, keyed by kssj, jzsj and ysdm.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralnerex.Framework;
using Refit;
namespace PocketDoctor
{
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IEmployScheduleApi
    {
        /// <summary>
        /// Returns the bare list, not a dbApiMessage wrapper. It also takes a User-Agent header
        /// parameter.
        /// </summary>
        [Get("/api/Professional/ApiHIs/getInformationofdoctoroutbydto?kssj={kssj}&jzsj={jzsj}&ysdm={ysdm}")]
        Task<List<ApiPatientSchedu>> GetEmploySchedule(string kssj, string jzsj, string ysdm, [Header("User-Agent")]string ua, [Header("Authorization")]string authorization);
    }
}
