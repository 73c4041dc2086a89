/*
 * Lists the record elements of an inpatient's medical record. The constructor creates
 * MedicalRecordViewModel, subscribes to its RefreshDataEvent and starts loading by PatId. It then
 * binds the list directly to the view model's observable collection, so rows appear as they are
 * added. The event handler rebinds that collection on success or shows a toast for each error
 * code, sending the user to the login page when access is unauthorized.
 */
using Ralnerex.Core;
using Ralnerex.Framework.Model;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientInMedicalRecordDetail : BaseLoginPage
	{
        PatientInEntity TagPatient;

        Label labWaterMark;
        MedicalRecordViewModel viewmodel;
        public PatientInMedicalRecordDetail ()
		{
			InitializeComponent ();
		}
        /// <summary>
        /// This constructor calls InitializeComponent itself instead of chaining, so listview and
        /// grid_content exist before they are used.
        /// </summary>
        public PatientInMedicalRecordDetail(PatientInEntity patentity, MedicalRecordCommon entity)
        {
            InitializeComponent();
            TagPatient = new PatientInEntity();
            TagPatient = patentity;
            this.Title = TagPatient.Name + "*" +"住院病历";

            viewmodel = new MedicalRecordViewModel();

            this.BindingContext = viewmodel;
            // The subscription must come before the load, because the view model raises the event
            // on every outcome.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            labWaterMark = new Label
            {
                Text = AppGlobal.CurrentUser,
                TextColor = Color.FromHex("55D8D8D8"),
                FontSize = 77,
                Rotation = 45,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            // The load is not awaited. It returns at its first await, so the lines below run while
            // data is still loading.
            viewmodel.GetListEmrElementByPatId(TagPatient.PatId);

            // Binding the ObservableCollection itself lets each added element show up without a
            // rebind.
            listview.ItemsSource = viewmodel.listEmrElement;

            listview.ItemTemplate = new DataTemplate(typeof(MedicalRecordDetailCell));

            if (Device.OS == TargetPlatform.Android)
            {
                grid_content.Children.Add(labWaterMark);
            }

        }

        void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {

                if (viewmodel.listEmrElement != null&&viewmodel.listEmrElement.Count!=0)
                {
                    // This assigns the same collection that was bound in the constructor, and
                    // skips it when the collection is empty.
                    listview.ItemsSource = viewmodel.listEmrElement;
                }

            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期", 0.5);

                // The login page is pushed without awaiting, after the toast has been started.
                Navigation.PushAsync(new LoginPage());

            }
            else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(ToastNotificationType.Error, "网络超时", 0.5);
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
            {
                ShowToast(ToastNotificationType.Error, "网络异常", 0.5);
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(ToastNotificationType.Error, "数据获取异常", 0.5);

            }

        }
    }
}
