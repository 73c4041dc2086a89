/*
 * Shows a patient's course-of-illness documents in a list that supports pull-to-refresh and loads
 * more when the last row appears. The constructor creates PatientDetailViewModel, subscribes to
 * its RefreshDataEvent and starts the first request. It then builds the list view, whose row
 * template is chosen from the document title. Viewmodel_RefreshDataEvent shows a toast for each
 * error code, binds the results, and only then puts the list and, on Android, a watermark into
 * grid_content. LoadItems shows a loading title while the next page is fetched and sets isLoading
 * to block overlapping page requests.
 */
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientInMedicalRecordCourse : ContentPage
    {
        PatientDetailViewModel viewmodel;
        
        ExListView listview_patient;
        Label labWaterMark;

        /// <summary>
        /// Keeps the page title so that LoadItems can restore it after showing its loading text.
        /// </summary>
        string title = "";
        PatientInEntity TagPatient;
        bool isLoading;
        public PatientInMedicalRecordCourse()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chaining to this() runs InitializeComponent, so grid_content exists before any handler
        /// uses it.
        /// </summary>
        public PatientInMedicalRecordCourse(PatientInEntity patentity, MedicalRecordCommon entity) : this()
        {
            TagPatient = patentity;
            viewmodel = new PatientDetailViewModel("medicalcourse",patentity,entity);

            this.BindingContext = viewmodel;

            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            viewmodel.GetInMedicalRecordCourse(patentity.PatId, entity.Code, entity.Name, 0, 20);

            // An eight-digit hex color gives alpha first, so the user-name watermark is drawn
            // translucent and turned 45 degrees.
            labWaterMark = new Label
            {
                Text = AppGlobal.CurrentUser,
                TextColor = Color.FromHex("55D8D8D8"),
                FontSize = 77,
                Rotation = 45,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            listview_patient = new ExListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true
            };


            // For any other title, neither ItemTemplate nor Title is set, so title stays "" and
            // the page title becomes empty after a page load.
            if (entity.Title == "日常病程记录")
            {
                this.Title = TagPatient.Name +"*" +entity.Title ;

                title = this.Title;

                listview_patient.ItemTemplate = new DataTemplate(typeof(MedicalRecordInCellView));
            }
            else if (entity.Title == "会诊申请单")
            {
                this.Title = TagPatient.Name + "*" + entity.Title;

                title = this.Title;

                listview_patient.ItemTemplate = new DataTemplate(typeof(MedicalRecordInHuiZhenCellView));
            }

            listview_patient.IsPullToRefreshEnabled = true;

            // The refreshing flag is cleared right after RefreshDataMediacl returns, without
            // waiting for new data.
            listview_patient.Refreshing += (sender, e) =>
            {

                viewmodel.RefreshDataMediacl();

                if (Device.OS == TargetPlatform.iOS)
                {
                    if (viewmodel.patient_inmedicalcourse != null && viewmodel.patient_inmedicalcourse.Count > 0)
                        listview_patient.ScrollTo(viewmodel.patient_inmedicalcourse[0], ScrollToPosition.Start, false);
                }

                listview_patient.IsRefreshing = false;

            };

            // Clearing the selection keeps rows from staying highlighted and lets the same row be
            // selected again.
            listview_patient.ItemSelected += (sender, e) =>
            {
                (sender as ExListView).SelectedItem = null;

            };

            //列表滚动到底部
            listview_patient.ItemAppearing += (sender, e) =>
            {
                // This guard skips paging while a page is loading or before any data has arrived.
                if (isLoading || viewmodel.patient_inmedicalcourse.Count == 0)
                {
                    return;
                }
                // The check matches by CreatedAt, so any row sharing the last row's timestamp also
                // triggers a load. A row of another type would make the cast null and throw.
                if ((e.Item as MedicalRecordInEntity).CreatedAt == viewmodel.patient_inmedicalcourse[viewmodel.patient_inmedicalcourse.Count - 1].CreatedAt)
                {
                    // The call is not awaited. isLoading is set before its first await, so rows
                    // that appear during the fetch are skipped by the guard.
                    LoadItems();
                }
            };
        }

        async System.Threading.Tasks.Task LoadItems()
        {
            isLoading = true;
            this.Title = "加载中";
            await viewmodel.LoadMedicalNextPage();

            this.Title = title;
            isLoading = false;
        }

        /// <summary>
        /// On success with an empty list, ItemsSource is left as it was.
        /// </summary>
        void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (viewmodel.patient_inmedicalcourse != null && viewmodel.patient_inmedicalcourse.Count != 0)
                {
                    listview_patient.ItemsSource = viewmodel.patient_inmedicalcourse;
                }

            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");

                // The toast and the push to the login page are started without awaiting either
                // one.
                Navigation.PushAsync(new LoginPage());

            }
            else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(ToastNotificationType.Error, "网络超时");
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
            {
                ShowToast(ToastNotificationType.Error, "网络异常");
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(ToastNotificationType.Error, "数据获取异常");

            }
            // The list view is only attached here, so it appears after the first result arrives,
            // even when that result is an error.
            grid_content.Children.Add(listview_patient);

            if (Device.OS == TargetPlatform.Android)
            {
                grid_content.Children.Add(labWaterMark);
            }
        }


        /// <summary>
        /// The toast is not awaited by callers. Its title is built from the type name, for example
        /// "操作 error" for ToastNotificationType.Error.
        /// </summary>
        async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type
                                    , "操作 " + type.ToString().ToLower()
                                    , msg
                                    , TimeSpan.FromSeconds(1));
        }

    }
}
