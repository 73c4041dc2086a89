/*
 * Lists the prescriptions of one outpatient. The entity constructor titles the page from the
 * patient's name and clinic number, then creates and binds a PatientDetailViewModel built from the
 * given type and entity, and sets the recipe cell template. When the view model raises
 * RefreshDataEvent, a non-empty list_cliadvice becomes the list's items and an empty one leaves
 * the list unchanged. Failure codes toast a message, and an unauthorized result also opens login.
 */
using System;
using Xamarin.Forms;
using Toasts.Forms.Plugin;
using Toasts.Forms.Plugin.Abstractions;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.ViewModels;
using Ralnerex.Framework.Model;


namespace PocketDoctor
{
	public partial class PatientOutRecipe : ContentPage
	{
        PatientDetailViewModel viewmodel;
		public PatientOutRecipe ()
		{
			InitializeComponent ();
		}

        public PatientOutRecipe(PatientOutEntity entity,string type)
            :this()
        {
            // Name and clinic number are joined by asterisks. For example, Name "N" and ClinicNo
            // "100" give "N*100*处方".
            this.Title = entity.Name+ "*" + entity.ClinicNo + "*处方";
            viewmodel = new PatientDetailViewModel(type, entity);
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            listviewRecipe.ItemTemplate = new DataTemplate(typeof(PatientOutRecipeCellView));
        }

        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (viewmodel.list_cliadvice.Count != 0)
                {
                    listviewRecipe.ItemsSource = viewmodel.list_cliadvice;
                }
                else
                {
                    // An empty successful result keeps the list's current items.
                    return;
                }
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                this.Navigation.PushAsync(new LoginPage());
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
        }

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // The toast title is "操作 " plus the lower-cased type name, shown for one second.
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, System.TimeSpan.FromSeconds(1));
        }
	}
}
