/*
 * Fetches patient lists, nursing plans, EMR elements and nursing document lists from a REST API
 * through Refit, keeping copies in Akavache's Secure blob cache. Each Get method builds a cache
 * key from its arguments and passes the matching Remote method to Akavache as the fetch function.
 * The Remote methods are public too and skip the cache. Every Remote call creates a new Refit
 * client and sends AppGlobal.Token, so AppGlobal.Host and AppGlobal.Token must be set before any
 * call.
 */
using Akavache;
using Ralnerex.Framework;
using Refit;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using ModernHttpClient;

namespace PocketDoctor
{
    public class PatientCenterApiService
    {
        public async Task<dbApiMessage<List<ApiPatient>>> GetPatientIn(string doctor, string depts, string division)
        {
            // GetAndFetchLatest first emits the cached value, then fetches again when the
            // predicate finds the entry older than 30 minutes. LastOrDefaultAsync keeps only the
            // last emission, so a fresh entry returns at once while a stale or missing one waits
            // for the network. For example, doctor D1, depts ICU and division 3 give the key
            // GetPatientIn_D1_ICU_3.
            return await BlobCache.Secure.GetAndFetchLatest("GetPatientIn_" + doctor + "_" + depts + "_" + division, () => RemoteGetPatientIn(doctor, depts, division),
                offset => DateTimeOffset.Now - offset > TimeSpan.FromMinutes(30)).LastOrDefaultAsync();
        }

        public async Task<dbApiMessage<List<ApiPatient>>> RemoteGetPatientIn(string doctor, string depts, string dividion)
        {
            IPatientCenterApi apiClient;

            // On Android the host string goes to Refit, which builds its own HttpClient; other
            // platforms get an HttpClient over ModernHttpClient's NativeMessageHandler with the
            // host as BaseAddress.
            if (Device.OS == TargetPlatform.Android)
               apiClient = RestService.For<IPatientCenterApi>(AppGlobal.Host);
            else
                apiClient = RestService.For<IPatientCenterApi>(new System.Net.Http.HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
            return await apiClient.GetPatientIn(doctor, depts, dividion, AppGlobal.Token);
        }

        public async Task<dbApiMessage<List<NursePlanEntity>>> GetNursePlan(string patId)
        {
            // Nursing plans go stale after 5 minutes instead of 30, so they are fetched again more
            // often; the key holds only the patient id.
            return await BlobCache.Secure.GetAndFetchLatest("GetNursePlan_" + patId, () => RemoteGetNursePlan(patId),
               offset => DateTimeOffset.Now - offset > TimeSpan.FromMinutes(5)).LastOrDefaultAsync();
        }

        public async Task<dbApiMessage<List<NursePlanEntity>>> RemoteGetNursePlan(string patid)
        {
            IPatientCenterApi apiClient;

            if (Device.OS == TargetPlatform.Android)
                apiClient = RestService.For<IPatientCenterApi>(AppGlobal.Host);
            else
                apiClient = RestService.For<IPatientCenterApi>(new System.Net.Http.HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
            return await apiClient.GetNursePlan(patid, AppGlobal.Token);
        }

        public async Task<dbApiMessage<List<EmrElement>>> GetEmrElement(string patId)
        {
            return await BlobCache.Secure.GetAndFetchLatest("GetEmrElement_" + patId, () => RemoteGetEmrElement(patId),
              offset => DateTimeOffset.Now - offset > TimeSpan.FromMinutes(5)).LastOrDefaultAsync();
        }

        public async Task<dbApiMessage<List<EmrElement>>> RemoteGetEmrElement(string patid)
        {
            IPatientCenterApi apiClient;

            if (Device.OS == TargetPlatform.Android)
                apiClient = RestService.For<IPatientCenterApi>(AppGlobal.Host);
            else
                apiClient = RestService.For<IPatientCenterApi>(new System.Net.Http.HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
            return await apiClient.GetEmrElement(patid, AppGlobal.Token);
        }

        public async Task<dbApiMessage<List<NurseDocument>>> GetNurseDocumentList(string patId,string documentCode)
        {
            // The key holds both the patient id and the document code, so each document code for a
            // patient is cached on its own.
            return await BlobCache.Secure.GetAndFetchLatest("GetNurseDocumentList_" + patId + "_" + documentCode, () => RemoteGetNurseDocumentList(patId,documentCode),
             offset => DateTimeOffset.Now - offset > TimeSpan.FromMinutes(5)).LastOrDefaultAsync();
        }

        public async Task<dbApiMessage<List<NurseDocument>>> RemoteGetNurseDocumentList(string patid,string documentCode)
        {
            IPatientCenterApi apiClient;

            if (Device.OS == TargetPlatform.Android)
                apiClient = RestService.For<IPatientCenterApi>(AppGlobal.Host);
            else
                apiClient = RestService.For<IPatientCenterApi>(new System.Net.Http.HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
            // The interface method called here is GetDocumentList, not GetNurseDocumentList.
            return await apiClient.GetDocumentList(patid, documentCode,AppGlobal.Token);
        }
    }
}
