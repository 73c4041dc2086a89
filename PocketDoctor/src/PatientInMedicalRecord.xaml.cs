/*
 * Fetches a patient's inpatient medical-record categories from the patient-center API, merges
 * entries that repeat by adding their counts, and builds a two-pane view: record species on the
 * left and the records of the tapped species on the right. The constructor starts the load, and
 * GetInMedicalRecordInfo fills list_species and list_records, then calls Init_bingli to build both
 * list views. Tapping a species clears list_records_common and refills it through
 * ShowMedicalRecord. Tapping a record opens a course page, a detail page or a web page, chosen by
 * its title. API errors are reported as a short toast.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Entities;
using Ralnerex.Framework.MedRecord;
using PocketDoctor.Common;
using PocketDoctor.Interfaces;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class PatientInMedicalRecord : ContentPage
	{
		PatientDetailViewModel viewmodel;
		MedicalRecordSpecies TagSpecies;
		PatientInEntity TagPatient;

		/// <summary>
		/// list_species holds one entry per FullName and CodeGroup pair, and list_records holds one
		/// per FullName and Title pair; list_records_common is the right pane's source and is
		/// rebuilt on each species tap.
		/// </summary>
		ObservableCollection<MedicalRecordSpecies> list_species { get; set; }
		ObservableCollection<SpRecordCategory> list_records { get; set; }
		ObservableCollection<MedicalRecordCommon> list_records_common { get; set; }
		ExListView listview_case = null;
		ExListView listview_casechild = null;

		/// <summary>
		/// Refit client created once per page instance from the shared app HttpClient.
		/// </summary>
		IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());

		public PatientInMedicalRecord ()
		{
			InitializeComponent ();
		}

		public PatientInMedicalRecord(PatientInEntity entity):this()
		{
            // Title joins the three fields with asterisks, in the form name*patient id*bed number.
            this.Title = entity.Name + "*" + entity.PatId + "*" + entity.BedNo;
			viewmodel = new PatientDetailViewModel();
			TagPatient = entity;
			list_species = new ObservableCollection<MedicalRecordSpecies> ();
			list_records = new ObservableCollection<SpRecordCategory> ();
			list_records_common = new ObservableCollection<MedicalRecordCommon> ();
			// The constructor does not await this call, so it returns before data arrives; the
			// three collections must already exist because the method appends into them.
			GetInMedicalRecordInfo (entity.PatId,"1");
		} 

		/// <summary>
		/// The method is async void, so every exception is caught here rather than passed to the
		/// caller; isIncludeDate is passed to the API unchanged.
		/// </summary>
		public async void GetInMedicalRecordInfo(string patId,string isIncludeDate)
		{
            try
            {
                // The loading dialog is disposed when the using block ends, including when an
                // exception leaves it.
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    List<SpRecordCategory> list = await patientCenterApi.GetInMedicalRecordInfo(patId, isIncludeDate, AppGlobal.Token);
					// A null result leaves the page blank with no message.
					if(list!=null){
						if(list.Count>0){//如果病历接口返回了科室病历情况
							List<string>  lstr = new List<string> ();
							foreach(SpRecordCategory c in list){
								string _name = c.FullName;
								string _group = c.CodeGroup;
								int _count=c.Count;
								// Merge example: two entries with FullName "A", CodeGroup "X" and
								// counts 2 and 3 give one species with Count 2, then 2 + 3 = 5.
								if(list_species.Where(a=>a.FullName==_name && a.CodeGroup==_group).Count()==0){
									list_species.Add (new MedicalRecordSpecies () {
										ParentName = c.ParentName, CodeGroup = c.CodeGroup, Count = c.Count,
										FullName = c.FullName, Title = c.Title, Code = c.Code
									});
								}else{
									foreach (MedicalRecordSpecies mrs in list_species) {
										if (mrs.FullName == _name && mrs.CodeGroup == _group) {
											mrs.Count += _count;
										}
									}
								} 
								// lstr holds the FullName|Title keys already seen; the API object
								// itself goes into list_records, so later duplicates add their
								// counts onto that first object.
								if (!lstr.Contains (c.FullName + "|" + c.Title)) {
									lstr.Add (c.FullName + "|" + c.Title);
									list_records.Add (c);
								} else {
									// Matches on the same FullName and Title pair that forms the
									// lstr key.
									foreach (SpRecordCategory r in list_records) {
										if (r.Title.Equals (c.Title) && r.FullName == c.FullName) {
											r.Count += c.Count;
										}
									}
								} 
							}
							// Runs once, after every entry has been merged.
							Init_bingli ();
						}else{//病历信息为空
							// With an empty list, a centred label is added to layout_record
							// instead of the list views.
							Label lab_bingli = new Label (){ Text="无病历", FontSize=18, HorizontalOptions=LayoutOptions.CenterAndExpand,
								VerticalOptions = LayoutOptions.CenterAndExpand};
							layout_record.Children.Add (lab_bingli);
						}
					}
				}
			}
			catch (ApiException aex) {
				// Unauthorized shows a toast and pushes the login page; that push is not awaited.
				if (aex.StatusCode == System.Net.HttpStatusCode.Unauthorized) {
					ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");
					this.Navigation.PushAsync (new LoginPage ());
				} else if (aex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout) {
					ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络超时");
				} else {
					ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常");
				}

			}
			catch (WebException ex) {
				ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络异常");
				var webResponse = ex.Status;
			}
			catch(Exception exc){
				ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常");
			}
		}

		/// <summary>
		/// Places the species list and the record list side by side, replacing whatever
		/// layout_record held; the record list has no ItemsSource until the first species tap.
		/// </summary>
		private void Init_bingli(){
			Label lab_head = new Label () { Text = "病历信息" };
			this.listview_case = new ExListView   (){ VerticalOptions = LayoutOptions.FillAndExpand
				,BackgroundColor=Color.White};
			this.listview_case.ItemTemplate = new DataTemplate (typeof(PatientInRecordParentCellView));
			this.listview_case.ItemTapped+= async (object sender, ItemTappedEventArgs e) => {
				//设置select
				list_records_common.Clear();
				MedicalRecordSpecies o=(MedicalRecordSpecies)e.Item;
				// Changes the Title of the shared item in list_species itself, not of a copy.
				o.Title=o.FullName;
				TagSpecies=o;
				ShowMedicalRecord(TagSpecies);
				await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－病历", o.Code+" "+o.FullName,this.TagPatient.Name,this.TagPatient.PatId);
			};
			listview_case.ItemsSource = list_species;

			this.listview_casechild = new ExListView   (){ VerticalOptions = LayoutOptions.FillAndExpand
				,BackgroundColor=Color.White};
			listview_casechild.ItemTemplate = new DataTemplate (typeof(PatientInRecordChildCellView));
			listview_casechild.ItemTapped += async (object sender, ItemTappedEventArgs e) => {
				MedicalRecordCommon item=(MedicalRecordCommon)e.Item;
				//原生病程记录--跳转
				if(item.Title.Equals("日常病程记录")||item.Title.Equals("会诊申请单")){
					await this.Navigation.PushAsync (new PatientInMedicalRecordCourse(this.TagPatient,item));
				}else if(item.Title.Equals("住院病历")){
					await this.Navigation.PushAsync (new PatientInMedicalRecordDetail(this.TagPatient,item));
				}else if(item.Title.Equals(item.FullName)){
					string _url = AppGlobal.Host+String.Format(AppGlobal.patient_hosprecordurl,this.TagPatient.PatId,
						item.CodeGroup.Substring(0,1),WebUtility.UrlEncode("%"),"10");
					await this.Navigation.PushAsync (new WebViewShow (_url,TagPatient.Name+"-病历详情","webpage",false));
				}else{
					string _title=item.Title;
					// The title is URL-encoded before it is formatted into the URL, and Code is
					// trimmed.
					_title=WebUtility.UrlEncode(_title);
					string _url = AppGlobal.Host+String.Format(AppGlobal.patient_hosprecordurl,this.TagPatient.PatId,
						item.Code.Trim(),_title,"10");
					await this.Navigation.PushAsync (new WebViewShow (_url,TagPatient.Name+"-病历详情","webpage",false));
				}
                // The log is posted only after the pushed page's navigation task completes.
                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－病例", item.Title, this.TagPatient.Name, this.TagPatient.PatId);
			};
		
			StackLayout _layout_parent=new StackLayout{ Spacing = 1,
				Orientation=StackOrientation.Horizontal,VerticalOptions=LayoutOptions.FillAndExpand};
			_layout_parent.Children.Add (listview_case);
			_layout_parent.Children.Add (listview_casechild);
			this.layout_record.Children.Clear ();
			this.layout_record.Children.Add (_layout_parent);
		}

		/// <summary>
		/// 显示病历内容
		/// </summary>
		/// <param name="entity">Entity.</param>
		private void ShowMedicalRecord(MedicalRecordSpecies entity){
			// Records are matched by FullName alone, so records with the same FullName under
			// different CodeGroups all appear.
			List<SpRecordCategory> lists=list_records.ToList ();
			string _name = TagSpecies.FullName;
			foreach (SpRecordCategory s in lists) {
				MedicalRecordCommon mrc=new MedicalRecordCommon(s);
				if (s.FullName == _name) {
					list_records_common.Add (mrc);
				}
			}
			listview_casechild.ItemsSource = list_records_common;
		}

        /// <summary>
        /// Gets the toast service through DependencyService; the heading is "操作 " plus the
        /// lowercased type name, and the toast shows for one second; callers do not await it.
        /// </summary>
        private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
        {
            var notifier = DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>();
            await notifier.Notify(type, "操作 " + type.ToString().ToLower() , msg, TimeSpan.FromSeconds(1.0));
        }
	}
}
