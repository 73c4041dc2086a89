/*
 * Fetches the address-book contacts for one contact category through a Refit client over a native
 * HttpClient that decompresses GZip and is rooted at AppGlobal.Host.
 */
using ModernHttpClient;
using Refit;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Ralnerex.Framework;

namespace PocketDoctor
{
    public class ContactListApiService
    {
        /// <summary>
        /// 获取通讯录联系人
        /// </summary>
        public async Task<dbApiMessage<List<dbContacts>>> RemoteGetAllContact(string speid)
        {
            // A new handler, client and Refit proxy are built on every call.
            var nativeHandler = new NativeMessageHandler { AutomaticDecompression = DecompressionMethods.GZip };
            var Httpclient = new HttpClient(nativeHandler) { BaseAddress = new Uri(AppGlobal.Host) };

            var contactListApi = RestService.For<IContactListApi>(Httpclient);

            // The caller's speid and the session token from AppGlobal.Token go with the request;
            // API exceptions reach the caller unhandled.
            return await contactListApi.GetAllContact(speid, AppGlobal.Token);
        }
    }
}
