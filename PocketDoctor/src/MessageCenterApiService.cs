/*
 * Fetches a page of system announcements of a given type from the remote message-center API.
 */
using Ralnerex.Framework;
using Newtonsoft.Json;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PocketDoctor
{
    public class MessageCenterApiService
    {
        public async Task<dbApiMessage<List<ApiAffiche>>> GetAfficeSystem(int type, int pageindex, int pagesize)
        {
            return await RemoteGetAfficeSystem(type, pageindex, pagesize);
        }
        public async Task<dbApiMessage<List<ApiAffiche>>> RemoteGetAfficeSystem(int type, int pageindex, int pagesize)
        {
            // Builds a Refit client over the app's shared HttpClient, sending the global UA and
            // token with the type and paging values.
            return await RestService.For<IMessageCenterApi>(AppGlobal.GetHttpclient()).GetAfficeSystem(type, pageindex, pagesize, AppGlobal.UA, AppGlobal.Token);

        }
    }
}
