/*
 * Shows one category of a patient's medical record. The view model loads the record and raises
 * RefreshDataEvent, and until then only a spinner is shown. RefreshHandler then shows either the
 * record list or a web page of the record URL, which the toolbar button also opens.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using Refit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Framework;
using Ralnerex.Framework.MedRecord;
using Ralnerex.Core;

namespace PocketDoctor
{
	public partial class PatientInRecordDetail : ContentPage
	{
		PatientDetailViewModel viewmodel;
		ToolbarItem selectItem;
		ExListView list_records;
		ActivityIndicator indicator;
		string recordDetailUrl = "";

		public PatientInRecordDetail ()
		{
			InitializeComponent ();
		}

		public PatientInRecordDetail (SpRecordCategory entity, string patIdTemp) : this ()
		{
			viewmodel = new PatientDetailViewModel ("inrecorddetail", entity);
			viewmodel.RefreshDataEvent += new PatientDetailViewModel.RefreshDataDelegate (RefreshHandler);

			selectItem = new ToolbarItem ();		
			this.Title = "病历信息";
			selectItem.Text = "原文";
			// The URL template is filled with the patient id, the category code and name, and a
			// fixed "10"; prefixing AppGlobal.Host makes it absolute.
			string urlTemp = string.Format (AppGlobal.patient_hosprecordurl, patIdTemp, entity.Code, entity.Name, "10");
			recordDetailUrl = AppGlobal.Host + urlTemp;
			selectItem.Command = new Command (() => {
				Navigation.PushAsync (new WebViewShow (AppGlobal.Host + urlTemp, "病历原文", "webpage", false));
			});
			ToolbarItems.Add (selectItem);
			list_records = new ExListView () {
				
				HasUnevenRows = true,
				BackgroundColor = Color.White,
				ItemTemplate = new DataTemplate (typeof(PatientInRecordCellView)),
			};
			list_records.SetBinding (ItemsView<Cell>.ItemsSourceProperty, "list_inrecordinfo");
			indicator = new ActivityIndicator () {
				IsRunning = true, Color = Color.Blue,
				IsVisible = true,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// The list is not added here; RefreshHandler adds it, or a web view, once data
			// arrives.
			layout_parent.Children.Add (indicator);
		}

		void RefreshHandler ()
		{
			indicator.IsRunning = false;
			layout_parent.Children.Remove (indicator);
			// With no entries in medicalRecordDic the page falls back to rendering the record URL
			// in a WebView.
			if (viewmodel.medicalRecordDic.Count > 0) {			
				list_records.ItemsSource = viewmodel.list_inrecordinfo;
				layout_content.Children.Add (list_records);
			} else {
				WebView v = new WebView () {
					Source = recordDetailUrl
				};
				layout_content.Children.Add (v);
			}
		}
	}
}
