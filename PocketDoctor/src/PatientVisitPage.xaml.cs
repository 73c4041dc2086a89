/*
 * Lists patient follow-up visits from a PatientDetailViewModel and opens a visit web page for the
 * tapped entry.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Ralnerex.Framework;
using System;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{
    public partial class PatientVisitPage : ContentPage
    {
        private PatientDetailViewModel viewmodel;
        public PatientVisitPage()
        {
            InitializeComponent();
            Title = "随访管理";

            viewmodel = new PatientDetailViewModel("visit");
            BindingContext = viewmodel;

            listviewVisit.ItemTemplate = new DataTemplate(typeof(VisitPatientCellView));
            listviewVisit.ItemsSource = viewmodel.patientvisits;
            listviewVisit.ItemTapped += ListviewVisit_ItemTapped;
        }
        async void ListviewVisit_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var patientvisit = (PatientVisitEntity)e.Item;
            // The URL is VisitHost followed by visit_patienturl, with the patient id and doctor id
            // filled into its placeholders. The page opens only when GetVisitPatientToken returns
            // a non-empty token.
            string _url = AppGlobal.VisitHost + string.Format(AppGlobal.visit_patienturl, patientvisit.PatientId, patientvisit.DoctorId);
            string Token = await viewmodel.GetVisitPatientToken();
            if (!string.IsNullOrEmpty(Token))
            {
                Navigation.PushAsync(new VisitPatientWebPage(_url,Token));
            }
        }
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            var notificator = DependencyService.Get<IToastNotificator>();
            // The toast title joins fixed text with the lower-cased type name, and the toast shows
            // for one second.
            await notificator.Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }

    }
}
