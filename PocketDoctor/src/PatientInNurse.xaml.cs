/*
 * Shows an inpatient's nursing records in three steps: the permitted record types, the nursing
 * plan rows, and the individual documents. PatientInNurse holds a fixed catalog of record types
 * and, when NursePlanViewModel reports the codes returned for the patient, lists only the matching
 * entries, then opens the plan list, a web view or a native document when one is tapped.
 * NursePlanViewModel runs each request behind a loading dialog, fills the one collection chosen by
 * its constructor argument, turns failures into a resultFlag code, and always raises
 * RefreshDataEvent so the page can react. The remaining classes are data shapes for plan rows,
 * medical-advice display rows and nested nursing document items.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Ralnerex.Framework.Model;
using Ralnerex.Framework;
using Refit;
using System.Net;
using Ralnerex.Core;
using Acr.UserDialogs;
using Toasts.Forms.Plugin.Abstractions;
using System.Collections.ObjectModel;
using XLabs.Forms.Controls;
using System.Net.Http;
using ModernHttpClient;

namespace PocketDoctor
{
	public partial class PatientInNurse : BaseLoginPage
	{
		NursePlanViewModel viewmodel;
		/// <summary>
		/// Complete catalog of record types known to the page; it is filled once in initListData
		/// and never shown directly.
		/// </summary>
		ObservableCollection<NurseEntity> obserNurse;
		/// <summary>
		/// Filtered copy of the catalog that becomes the list's ItemsSource: the header row plus
		/// the entries whose code the server returned.
		/// </summary>
		ObservableCollection<NurseEntity> displayNurse;
		private PatientInEntity TagPatient;
		public PatientInNurse ()
		{
			InitializeComponent ();
		}
		public PatientInNurse(PatientInEntity pat)
			:this()
		{
			// The "nurse" type makes the view model create only listNurseDocumentCode, which is
			// the collection this page reads.
			viewmodel = new NursePlanViewModel ("nurse");
			this.BindingContext = viewmodel;
			viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
			TagPatient = pat;
			// Only starts the request; the catalog is filtered later in
			// Viewmodel_RefreshDataEvent, once the codes have arrived and the event fires.
			viewmodel.GetDocumentListByPatid (pat.PatId);
			obserNurse = new ObservableCollection<NurseEntity> ();
			displayNurse = new ObservableCollection<NurseEntity> ();
			initListData ();
			// The title joins name, patient id and bed number with '*' separators.
			this.Title = TagPatient.Name + "*" + TagPatient.PatId + "*" +TagPatient.BedNo;
			listnurse.ItemTemplate = new DataTemplate (typeof(PatientInNurseCellView));
			listnurse.ItemTapped += Listnurse_ItemTapped;

		}

		/// <summary>
		/// Runs after GetDocumentListByPatid finishes, whether it succeeded or failed, and branches
		/// on the flag that call set.
		/// </summary>
		void Viewmodel_RefreshDataEvent ()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success) {
				// A successful call that returns no codes shows a toast and leaves the list
				// without an ItemsSource.
				if (viewmodel.listNurseDocumentCode == null || viewmodel.listNurseDocumentCode.Count == 0) {
					ShowToast (ToastNotificationType.Success, "暂无数据", 0.5);
					return;
				}
				// The plan header row is added unconditionally, not matched, because its code is
				// empty and codes are matched by equality.
				displayNurse.Add (new NurseEntity ("护理计划单", ""));
				// Output follows catalog order, not server order, and an entry is added once for
				// each equal code. Example: server codes ["H025","H010","H010"] give the header,
				// the H010 entry twice, then the H025 entry.
				foreach (NurseEntity nurse in obserNurse) {
					for (int i = 0; i < viewmodel.listNurseDocumentCode.Count; i++) {
						if (nurse.NurseNum.Equals (viewmodel.listNurseDocumentCode[i])) {
							displayNurse.Add (nurse);
						}
					}
				}
				this.listnurse.ItemsSource = displayNurse;
			} else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized) {
				ShowToast (ToastNotificationType.Error, "用户未登录或授权过期", 0.5);
				// An expired or missing login sends the user to the login page on top of this one.
				Navigation.PushAsync (new LoginPage ());
			} else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout) {
				ShowToast (ToastNotificationType.Error, "网络超时", 0.5);
			} else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception) {
				ShowToast (ToastNotificationType.Error, "网络异常", 0.5);
			} else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception) {
				ShowToast (ToastNotificationType.Error, "护理单数据获取异常", 0.5);
			}
		}

		void initListData()
		{
			// An empty code marks the header entry; Listnurse_ItemTapped treats an empty NurseNum
			// as the link to the plan list.
			obserNurse.Add (new NurseEntity ("护理计划单", ""));
			obserNurse.Add (new NurseEntity ("护理记录单", "H010"));
			obserNurse.Add (new NurseEntity ("儿科医院危重(特、1级)护理记录单", "H014"));
			obserNurse.Add (new NurseEntity ("跌倒/坠床评估记录单", "H023"));
			obserNurse.Add (new NurseEntity ("压疮评估监控表", "H024"));
			// Two catalog entries share the same display name and differ only by code, so both can
			// appear.
			obserNurse.Add (new NurseEntity ("护理记录单", "H004"));
			obserNurse.Add (new NurseEntity ("PICC护理记录单", "H031"));
			obserNurse.Add (new NurseEntity ("PORT护理记录单", "H032"));
			obserNurse.Add (new NurseEntity ("入院评估单", "HL001"));
			obserNurse.Add (new NurseEntity ("危重护理单小结", "H013"));
			obserNurse.Add (new NurseEntity ("特殊人群评估单", "HL003"));
			obserNurse.Add (new NurseEntity ("新生儿入院评估单", "HL002"));
			obserNurse.Add (new NurseEntity ("导管评估监控单", "H021"));
			obserNurse.Add (new NurseEntity ("疼痛评估记录单", "H022"));
			obserNurse.Add (new NurseEntity ("营养风险筛查表", "H025"));
			obserNurse.Add (new NurseEntity ("健康教育需求评估及实施记录单", "H026"));
			obserNurse.Add (new NurseEntity ("新生儿疼痛评估表", "H027"));
			obserNurse.Add (new NurseEntity ("病人转运交接记录单", "H028"));
		}

		/// <summary>
		/// Chooses a destination from the tapped entry's code and then records the visit through
		/// applicationService.
		/// </summary>
		async void Listnurse_ItemTapped (object sender, ItemTappedEventArgs e)
		{
			NurseEntity item = e.Item as NurseEntity;
			// Empty code means the header row, which opens the plan list for the same patient.
			if (string.IsNullOrEmpty (item.NurseNum)) {
				await Navigation.PushAsync (new PatientInNursePlanList (this.TagPatient));
			} else if (item.NurseNum ==  "H025"){
				await Navigation.PushAsync (new PatientInNurseWebDocument (this.TagPatient, item));
			}else{
				await Navigation.PushAsync (new PatientInNurseDocument (this.TagPatient, item));
			}
			// The log call is awaited after the push, so it is sent once navigation has been
			// requested and includes the entry's name and code with the patient's name and id.
			await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－护理",item.Content + " " + item.NurseNum,TagPatient.Name,TagPatient.PatId);
		}
	}


	public class PatientInNurseViewModel 
	{
		public PatientInNurseViewModel()
		{
		}
		public void GetList()
		{

		}
	}
}

namespace PocketDoctor
{
	/// <summary>
	/// One nursing plan row as returned by GetNursePlan and displayed by NursePlanViewCell.
	/// </summary>
	public class NursePlanEntity
	{
		public NursePlanEntity(){}
		public int LSH { get; set; } 
		public string Division { get; set; } 
		public string SeX { get; set; } 
		public string Birthday { get; set; } 
		public string Dept { get; set; } 
		public string BedNo { get; set; } 
		public string NurseDate { get; set; } 
		public string NurseProblem { get; set; } 
		public string NurseMeasures { get; set; } 
		public string Target { get; set; } 
		public string OpenName { get; set; } 
		public string OpenCode { get; set; } 
		public string StopDate { get; set; } 
		public string NurseResult { get; set; } 
		public string NurseCode { get; set; } 
		public string NurseName { get; set; } 
		public string Status { get; set; } 
		public string OperateDate { get; set; } 
	}
}

namespace PocketDoctor
{
	public partial class PatientInNursePlanList : BaseLoginPage
	{
		/// <summary>
		/// Watermark showing the current user's name across the list.
		/// </summary>
		Label labWaterMark;
		PatientInEntity Pat;
		NursePlanViewModel viewmodel;
		public PatientInNursePlanList (){
			InitializeComponent ();
		}
		public PatientInNursePlanList (PatientInEntity pat) 
		{
			InitializeComponent ();
			this.Pat = pat;
			this.Title = pat.Name + "*护理计划单详情";
			// The "plan" type makes the view model create listNursePlan, which is bound below
			// before any data arrives.
			viewmodel = new NursePlanViewModel ("plan");
			viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
			viewmodel.ListNursePlanEntity (Pat.PatId);
			// FromHex reads eight digits as alpha first, so alpha 0x55 (about one third opaque)
			// over a light grey keeps the rotated text faint.
			labWaterMark = new Label{ Text = AppGlobal.CurrentUser, TextColor = Color.FromHex ("55D8D8D8"), FontSize = 77, Rotation = 45, XAlign = TextAlignment.Center, YAlign = TextAlignment.Center };
			listnurseplan.HasUnevenRows = true;
			// Binding the ObservableCollection up front lets rows appear as ListNursePlanEntity
			// adds them.
			listnurseplan.ItemsSource = viewmodel.listNursePlan;
			listnurseplan.ItemTemplate = new DataTemplate (typeof(NursePlanViewCell));
			// The watermark is only placed on Android.
			if (Device.OS == TargetPlatform.Android) {
				grid_content.Children.Add (labWaterMark);
			}
		}

		void Viewmodel_RefreshDataEvent ()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success) {
				// A successful load with no rows shows nothing and gives no toast, unlike the
				// record-type page.
				if (viewmodel.listNursePlan != null && viewmodel.listNursePlan.Count != 0) {
					listnurseplan.ItemsSource = viewmodel.listNursePlan;
					return;
				}
			} else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized) {
				ShowToast (ToastNotificationType.Error, "用户未登录或授权过期", 0.5);
				Navigation.PushAsync (new LoginPage ());
			} else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout) {
				ShowToast (ToastNotificationType.Error, "网络超时", 0.5);
			} else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception) {
				ShowToast (ToastNotificationType.Error, "网络异常", 0.5);
			} else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception) {
				ShowToast (ToastNotificationType.Error, "数据获取异常", 0.5);
			}
		}


	}
}

namespace PocketDoctor
{
	public class NursePlanViewModel 
	{
		//由于部分护理单代码有些护理人员可以看到，但是其他护理人员看不到
		//所以根据 你有哪些权限显示哪些
		//增加护理单code的查询
		public NursePlanViewModel(){

		}

		/// <summary>
		/// The type string picks the single collection to create ("document", "documentweb", "plan"
		/// or "nurse"); the others stay null, so the load method used must match the type. An
		/// unknown string creates none.
		/// </summary>
		public NursePlanViewModel(string type)
		{
			if (type.Equals ("document")) {
				listNurseDocument = new ObservableCollection<NurseDocumentEntity> ();
			}else if(type.Equals("documentweb"))
			{
				listNurseDocumentforweb = new ObservableCollection<NurseDocument>();
			}else if(type.Equals("plan"))
			{
				listNursePlan = new ObservableCollection<NursePlanEntity>();
			}else if(type.Equals("nurse"))
			{
				listNurseDocumentCode = new List<string> ();
			}
		}
		public ObservableCollection<NursePlanEntity> listNursePlan;
		public ObservableCollection<NurseDocumentEntity> listNurseDocument;
		public ObservableCollection<NurseDocument> listNurseDocumentforweb;
		public List<string> listNurseDocumentCode;

		/// <summary>
		/// One flag is shared by every load method and is reset to success at the start of each
		/// call, so it describes only the most recent call.
		/// </summary>
		public int resultFlag { get; set;} // 状态 .是否发生错误. > 0 发生错误. 0 正常
		public delegate void RefreshDataDelegate();
		/// <summary>
		/// Callers attach a handler before starting a load, because each finally block invokes this
		/// event directly.
		/// </summary>
		public event RefreshDataDelegate RefreshDataEvent;

		PatientCenterApiService patientService = new PatientCenterApiService();
		/// <summary>
		/// Unlike the patientService calls, this Refit client is used for the code lookup, which
		/// also passes AppGlobal.Token.
		/// </summary>
		IPatientCenterApi patientApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());
		public ApplicationService applicationService = new ApplicationService ();
		/// <summary>
		/// Appends plan rows to listNursePlan; the collection is not cleared, so calling it twice
		/// lists the rows twice.
		/// </summary>
		public async void ListNursePlanEntity(string patid)
		{
			try {
				resultFlag = (int)ErrorCode.success;
				using (UserDialogs.Instance.Loading ("加载中")) {
					dbApiMessage<List<NursePlanEntity>> result = await patientService.GetNursePlan (patid);
					if (result != null && result.Result != null) {
						foreach(NursePlanEntity plan in result.Result)
						{
							// Rows whose NurseProblem equals this marker string are dropped.
							if(plan.NurseProblem!="换页")
							{
								listNursePlan.Add(plan);
							}
						}
					}
				}
			} catch (ApiException apiException) {
				// Mapping shared by all load methods: 401 becomes unauthorized, 504 becomes
				// GatewayTimeout, any other API status becomes General_Exception.
				if (apiException.StatusCode == HttpStatusCode.Unauthorized) {
					resultFlag = (int)ErrorCode.unauthorized;
				} else if (apiException.StatusCode == HttpStatusCode.GatewayTimeout) {
					resultFlag = (int)ErrorCode.GatewayTimeout;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (WebException ex) {
				// Only a connection failure counts as a network error (Other_Exception); other web
				// errors become General_Exception.
				if (ex.Status == WebExceptionStatus.ConnectFailure) {
					resultFlag = (int)ErrorCode.Other_Exception;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (Exception ex) {
				resultFlag = (int)ErrorCode.General_Exception;
			} finally {
				// Raised on both success and failure so the page always gets a chance to update or
				// report.
				RefreshDataEvent.Invoke ();
			}
		
		}

		/// <summary>
		/// Gets the document list by patid.
		/// 增加查询指定用户哪些护理单
		/// </summary>
		/// <param name="patid">Patid.</param>
		public async void GetDocumentListByPatid(string patid)
		{
			try {
				resultFlag = (int)ErrorCode.success;
				using (UserDialogs.Instance.Loading ("加载中")) {
					dbApiMessage<List<string>> result = await patientApi.GetDocumentListByPatid(patid,AppGlobal.Token);
					if (result != null && result.Result != null) {
						// Replaces the list reference instead of appending, so handlers must read
						// the field again after the event.
						listNurseDocumentCode=result.Result;
							
					}
				}
			} catch (ApiException apiException) {
				if (apiException.StatusCode == HttpStatusCode.Unauthorized) {
					resultFlag = (int)ErrorCode.unauthorized;
				} else if (apiException.StatusCode == HttpStatusCode.GatewayTimeout) {
					resultFlag = (int)ErrorCode.GatewayTimeout;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (WebException ex) {
				if (ex.Status == WebExceptionStatus.ConnectFailure) {
					resultFlag = (int)ErrorCode.Other_Exception;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (Exception ex) {
				resultFlag = (int)ErrorCode.General_Exception;
			} finally {
				RefreshDataEvent.Invoke ();
			}
		}
		/// <summary>
		/// Wraps each returned document in NurseDocumentEntity for listNurseDocument; documents
		/// with an empty Item list are skipped.
		/// </summary>
		public async void GetDocumentList(string patid ,string documentcode)
		{
			try {
				resultFlag = (int)ErrorCode.success;
				using (UserDialogs.Instance.Loading ("加载中")) {
					dbApiMessage<List<NurseDocument>> result = await patientService.GetNurseDocumentList(patid,documentcode);
					if (result != null && result.Result != null) {
						foreach(NurseDocument document in result.Result)
						{
							if(document.Item.Count!=0)
							{
								listNurseDocument.Add(new NurseDocumentEntity(document));
							}
						}
					}
				}
			} catch (ApiException apiException) {
				if (apiException.StatusCode == HttpStatusCode.Unauthorized) {
					resultFlag = (int)ErrorCode.unauthorized;
				} else if (apiException.StatusCode == HttpStatusCode.GatewayTimeout) {
					resultFlag = (int)ErrorCode.GatewayTimeout;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (WebException ex) {
				if (ex.Status == WebExceptionStatus.ConnectFailure) {
					resultFlag = (int)ErrorCode.Other_Exception;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (Exception ex) {
				resultFlag = (int)ErrorCode.General_Exception;
			} finally {
				RefreshDataEvent.Invoke ();
			}

		}

		/// <summary>
		/// Same request as GetDocumentList, but keeps the raw NurseDocument objects in
		/// listNurseDocumentforweb.
		/// </summary>
		public async void GetDocumentListForWeb(string patid ,string documentcode)
		{
			try {
				resultFlag = (int)ErrorCode.success;
				using (UserDialogs.Instance.Loading ("加载中")) {
					dbApiMessage<List<NurseDocument>> result = await patientService.GetNurseDocumentList(patid,documentcode);
					if (result != null && result.Result != null) {
						foreach(NurseDocument document in result.Result)
						{
							if(document.Item.Count!=0)
							{
								listNurseDocumentforweb.Add(document);
							}
						}
					}
				}
			} catch (ApiException apiException) {
				if (apiException.StatusCode == HttpStatusCode.Unauthorized) {
					resultFlag = (int)ErrorCode.unauthorized;
				} else if (apiException.StatusCode == HttpStatusCode.GatewayTimeout) {
					resultFlag = (int)ErrorCode.GatewayTimeout;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (WebException ex) {
				if (ex.Status == WebExceptionStatus.ConnectFailure) {
					resultFlag = (int)ErrorCode.Other_Exception;
				} else {
					resultFlag = (int)ErrorCode.General_Exception;
				}
			} catch (Exception ex) {
				resultFlag = (int)ErrorCode.General_Exception;
			} finally {
				RefreshDataEvent.Invoke ();
			}

		}
	}
}

namespace PocketDoctor
{
	public class PatientInAdviceDisplayEntity
	{
		public Color ContentColor{ get; set;}
		public string CreatedTime{ get; set; }
		public string ExecuteTime{ get; set; }
		public string StopTime{ get; set; }
		public bool StopIsExist{ get; set; }
		public string AdviceContents{ get; set; } 
		public string Frequency{ get; set; } 
		public string FrequencyDisplay{ get; set; } 
		public decimal? OneDosage{ get; set; } 
		public string OneDosageUnit{ get; set; } 
		public string Dosage{ get; set; } 
		public string Executor{ get; set; } 
		public PatientInAdviceDisplayEntity()
		{
		}
		/// <summary>
		/// Copies one advice record, shortening its time strings and building display labels.
		/// </summary>
		public PatientInAdviceDisplayEntity(PatientInAdviceEntity entity)
		{
			CreatedTime = entity.CreateWhen;
			// Strings longer than five characters lose everything up to and including the first
			// '/': "YYYY/MM/DD hh:mm" becomes "MM/DD hh:mm". Without a '/', IndexOf gives -1, the
			// start is 0 and the string is unchanged.
			if (!string.IsNullOrEmpty (CreatedTime) && CreatedTime.Length > 5) {
				CreatedTime = CreatedTime.Substring (CreatedTime.IndexOf ('/')+1);
			}
			Executor = entity.Executor;
			ExecuteTime = entity.ExecuteWhen;
			if (!string.IsNullOrEmpty (ExecuteTime) && ExecuteTime.Length > 5) {
				ExecuteTime = ExecuteTime.Substring (ExecuteTime.IndexOf ('/')+1);
			}
			StopTime = entity.StopWhen;
			if (!string.IsNullOrEmpty (StopTime) && StopTime.Length > 5) {
				StopTime = StopTime.Substring (StopTime.IndexOf ('/')+1);
			}

			AdviceContents = entity.AdContent;
			Frequency = entity.Frequency;
			// The label prefix is only added when there is a frequency; otherwise the raw null,
			// empty or blank value is kept.
			if (!string.IsNullOrWhiteSpace (entity.Frequency)) {
				FrequencyDisplay = "频次: " + Frequency;
			} else {
				FrequencyDisplay = entity.Frequency;
			}
			OneDosage = entity.OneDosage;
			OneDosageUnit = entity.OneDosageUnit;
			// Always built; a null OneDosage prints as an empty string, so the labels still appear
			// with no number.
			Dosage = "剂量:"+entity.OneDosage.ToString() + " 剂量单位:" + entity.OneDosageUnit;
			this.ContentColor = entity.color;
			// Set from the shortened StopTime, so it is false only when the stop time is null or
			// empty.
			if (string.IsNullOrEmpty (StopTime))
				StopIsExist = false;
			else
				StopIsExist = true;
		}
	}
}
namespace PocketDoctor
{
	/// <summary>
	/// Leaf entry of a nursing document, nested under NurseItem.Items.
	/// </summary>
	public class NurseItems
	{
		public string Text{ get;set;}
		public string id{ get;set;}
		public string elementid{ get;set;}
		public string value{ get;set;}
	}
}
namespace PocketDoctor
{
	/// <summary>
	/// Top-level entry of a nursing document, which may hold its own list of leaf entries.
	/// </summary>
	public class NurseItem
	{
		public string Text{ get;set;}
		public string id{ get;set;}
		public string elementid{ get;set;}
		public string value{ get;set;}
		public List<NurseItems> Items{ get;set;}
	}
}
namespace PocketDoctor
{
	/// <summary>
	/// One returned nursing document; the loaders drop documents whose Item list is empty.
	/// </summary>
	public class NurseDocument
	{
		public string Page{ get; set;}
		public string Watermark{ get; set;}
		public string RecordName{ get; set;}
		public string RecordCode{ get; set;}
		public DateTime Date{ get;set;}
		public  List<NurseItem> Item{get;set;}
	}
}
