/*
 * Fetches consultation lists and consultation details from a remote API and keeps each result in
 * Akavache's secure blob cache. Each non-Remote method builds a cache key from its arguments and
 * calls GetAndFetchLatest, passing the matching Remote method as the fetch function.
 * LastOrDefaultAsync waits for the last value that call emits. Each Remote method builds a Refit
 * client against AppGlobal.Host and sends AppGlobal.UA and AppGlobal.Token with the request.
 */
using Akavache;
using Ralnerex.Framework;
using ModernHttpClient;
using Refit;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PocketDoctor
{
	public class EmployConsultationApiService
	{
		#region MyDeptMobileConsultation
		public async Task<dbApiMessage<List<ApiConsultation>>> GetMyDeptMobileConsultation(string deptcode, string deptname, int page,int pagesize){
			// Every argument goes into the key, so deptcode "A1", deptname "X", page 2 and
			// pagesize 10 give "GetMyDeptMobileConsultation_A1_X_2_10", and each page is cached on
			// its own. The predicate returns true once the stored entry is more than thirty
			// minutes old, which lets the remote call run.
			return await BlobCache.Secure.GetAndFetchLatest ("GetMyDeptMobileConsultation_" + deptcode+"_"+deptname+"_"+page+"_"+pagesize, async () => await RemoteGetMyDeptMobileConsultation(deptcode, deptname, page,pagesize),
				offset => DateTimeOffset.Now - offset > new TimeSpan (0, 30, 0)).LastOrDefaultAsync ();
		}
		public async Task<dbApiMessage<List<ApiConsultation>>> RemoteGetMyDeptMobileConsultation(string deptcode, string deptname, int page,int pagesize){
			// On Android, Refit builds its own client from the host string. Elsewhere, an
			// HttpClient with ModernHttpClient's NativeMessageHandler gets the same base address.
			// A new client is built on every call.
			var restApi = Device.OS == TargetPlatform.Android ? RestService.For<IEmployConsultationApi>(AppGlobal.Host) :
				RestService.For<IEmployConsultationApi>(new HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
			// The fixed argument here is "3", where the other two list calls pass an empty string.
			return await restApi.GetMyDeptMobileConsultation(deptcode,deptname,page,pagesize,"3",AppGlobal.UA, AppGlobal.Token);
		}
		#endregion
		#region GetMobileConsultationApplyToMe 获取会诊申请单列表
		public async Task<dbApiMessage<List<ApiConsultation>>> GetMobileConsultationApplyToMe(int page,int pagesize){
			// The key holds only page and pagesize, so each page and size pair has its own entry.
			return await BlobCache.Secure.GetAndFetchLatest ("GetMobileConsultationApplyToMe_" +page+"_"+pagesize, async () => await RemoteGetMobileConsultationApplyToMe(page,pagesize),
				offset => DateTimeOffset.Now - offset > new TimeSpan (0, 30, 0)).LastOrDefaultAsync ();
		}
		/// <summary>
		/// 获取会诊申请单列表
		/// </summary>
		public async Task<dbApiMessage<List<ApiConsultation>>> RemoteGetMobileConsultationApplyToMe(int page,int pagesize){
			var restApi = Device.OS == TargetPlatform.Android ? RestService.For<IEmployConsultationApi>(AppGlobal.Host) :
				RestService.For<IEmployConsultationApi>(new HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
			return await restApi.GetMobileConsultationApplyToMe(page,pagesize,"",AppGlobal.UA,AppGlobal.Token);
		}
		#endregion

		#region GetMyDeptMobileConsultationInvited 获取本科室会诊列表
		public async Task<dbApiMessage<List<ApiConsultation>>> GetMyDeptMobileConsultationInvited(string deptcode, string deptname, int page,int pagesize){
			return await BlobCache.Secure.GetAndFetchLatest ("GetMyDeptMobileConsultationInvited_" + deptcode+"_"+deptname+"_"+page+"_"+pagesize, async () => await RemoteGetMyDeptMobileConsultationInvited(deptcode, deptname, page,pagesize),
				offset => DateTimeOffset.Now - offset > new TimeSpan (0, 30, 0)).LastOrDefaultAsync ();
		}
		public async Task<dbApiMessage<List<ApiConsultation>>> RemoteGetMyDeptMobileConsultationInvited(string deptcode, string deptname, int page,int pagesize){
			var restApi = Device.OS == TargetPlatform.Android ? RestService.For<IEmployConsultationApi>(AppGlobal.Host) :
				RestService.For<IEmployConsultationApi>(new HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
			return await restApi.GetMyDeptMobileConsultationInvited(deptcode,deptname,page,pagesize,"",AppGlobal.UA, AppGlobal.Token);
		}
		#endregion
		#region [获取会诊申请详细]
		public async Task<dbApiMessage<List<ApiConsultationDetail>>> GetConsultationApplyDetail(string zyh,string conno){
			// The key joins zyh and conno, so each pair is cached separately.
			return await BlobCache.Secure.GetAndFetchLatest ("GetConsultationApplyDetail_" + zyh+"_"+conno, async () => await RemoteGetConsultationApplyDetail(zyh,conno),
				offset => DateTimeOffset.Now - offset > new TimeSpan (0, 30, 0)).LastOrDefaultAsync ();
		}
		/// <summary>
		/// 获取会诊申请详细
		/// </summary>
		public async Task<dbApiMessage<List<ApiConsultationDetail>>> RemoteGetConsultationApplyDetail(string zyh,string conno){
			var restApi = Device.OS == TargetPlatform.Android ? RestService.For<IEmployConsultationApi>(AppGlobal.Host) :
				RestService.For<IEmployConsultationApi>(new HttpClient(new NativeMessageHandler()) { BaseAddress = new Uri(AppGlobal.Host) });
			// Unlike the list calls, this request takes no fixed extra argument.
			return await restApi.GetConsultationApplyDetail(zyh,conno,AppGlobal.UA,AppGlobal.Token);
		}
		#endregion
	}
}
