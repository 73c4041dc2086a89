/*
 * Delegates loading to PatientDetailViewModel in "inrecorddetail" mode and binds three list views
 * to its collections. The view model raises RefreshDataEvent, and RefreshHandler then adds the
 * record list to layout_content when medicalRecordDic has entries. Tapping a child record opens a
 * web page whose URL is built from that record's CodeGroup and Name.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Entities;
using Ralnerex.Framework.MedRecord;
using Ralnerex.Framework.Patients;
using PocketDoctor.Common;
using PocketDoctor.Interfaces;
using Refit;
using System;
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class PatientInMedicalRecordTemp : ContentPage
	{
		PatientDetailViewModel viewmodel;
		PatientInEntity TagPatient;
		ExListView listview_case = null;
		ExListView listview_casechild = null;
		ExListView list_records = null;
	 
		public PatientInMedicalRecordTemp ()
		{
			InitializeComponent ();
		}

		public PatientInMedicalRecordTemp(PatientInEntity entity):this()
		{
			// The binding context is set so that the list_inrecordinfo binding below resolves
			// against this view model.
			viewmodel=new PatientDetailViewModel("inrecorddetail",entity);
			this.BindingContext = viewmodel;
			// Subscribed right after construction so that a refresh raised by the view model
			// reaches RefreshHandler.
			viewmodel.RefreshDataEvent+=new PatientDetailViewModel.RefreshDataDelegate(this.RefreshHandler);
			this.Title = entity.Name + "-病历";
			TagPatient = entity;

			this.list_records = new ExListView   (){ HasUnevenRows = true,BackgroundColor=Color.White};
			this.list_records.ItemTemplate = new DataTemplate (typeof(PatientInRecordCellView));
			this.list_records.SetBinding (ExListView.ItemsSourceProperty, "list_inrecordinfo");

			listview_case = new ExListView ();
			listview_case.ItemTemplate = new DataTemplate (typeof(PatientInRecordParentCellView));
			listview_case.ItemTapped += (object sender, ItemTappedEventArgs e) => {
				MedicalRecordSpecies o=(MedicalRecordSpecies)e.Item;
			};
			listview_case.ItemsSource = viewmodel.list_species;

			listview_casechild = new ExListView ();
			listview_casechild.ItemTemplate = new DataTemplate (typeof(PatientInRecordChildCellView));
			listview_casechild.ItemTapped+= (object sender, ItemTappedEventArgs e) => {
				SpRecordCategory _item=(SpRecordCategory) e.Item;
				// CodeGroup and Name go into patient_hosprecordurl as they stand, with "10" as the
				// last argument.
				string _url=AppGlobal.Host+String.Format(AppGlobal.patient_hosprecordurl,this.TagPatient.PatId,
					_item.CodeGroup,_item.Name,"10");
				this.Navigation.PushAsync (new WebViewShow (_url,this.TagPatient.Name+"-病历详情","webpage",false));
			};
			listview_casechild.ItemsSource = viewmodel.list_records;
		}

		private void RefreshHandler(){
			// The record list is attached only when medicalRecordDic is non-empty; otherwise
			// layout_content is left unchanged.
			if (viewmodel.medicalRecordDic.Count > 0) {
				list_records.ItemsSource=viewmodel.list_inrecordinfo ;
				layout_content.Children.Add (list_records);
			}
		}
	}
}
