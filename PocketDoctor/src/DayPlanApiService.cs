/*
 * Sends day-plan requests to the server through Refit proxies over the ModernHttpClient native
 * handler. Each method builds its own gzip-decompressing handler, an HttpClient rooted at
 * AppGlobal.Host and an IDayPlanApi proxy, then forwards the call together with AppGlobal.Token.
 * Nothing is shared between calls.
 */
using ModernHttpClient;
using Refit;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Ralnerex.Framework;

namespace PocketDoctor
{
    public class DayPlanApiService
    {
        public async Task<dbApiMessage<System.Collections.Generic.List<DayPlanEntity>>> RemoteGetDayPlans(DateTime st,DateTime et)
        {
            var nativeHandler = new NativeMessageHandler { AutomaticDecompression = DecompressionMethods.GZip };
            var Httpclient = new HttpClient(nativeHandler) { BaseAddress = new Uri(AppGlobal.Host) };

            // Refit turns the interface into a live client bound to this HttpClient, so relative
            // routes resolve against AppGlobal.Host.
            var dayPlanApi = RestService.For<IDayPlanApi>(Httpclient);

            // The token is read at call time, so a token changed after a re-login is picked up by
            // the next request.
            return await dayPlanApi.GetDayPlans(st,et,AppGlobal.Token);
        }

        public async Task<dbApiMessage<int>> RemoteAddOrUpdateDayPlan(DayPlanEntity entity)
        {
            var nativeHandler = new NativeMessageHandler { AutomaticDecompression = DecompressionMethods.GZip };
            var Httpclient = new HttpClient(nativeHandler) { BaseAddress = new Uri(AppGlobal.Host) };

            var dayPlanApi = RestService.For<IDayPlanApi>(Httpclient);

            // Same pipeline as RemoteGetDayPlans; the server's int reply is returned inside
            // dbApiMessage unchanged.
            return await dayPlanApi.AddOrUpdateDayPlan(entity, AppGlobal.Token);
        }
    }
}
