/*
 * Lists the adverse-event departments loaded through an AdverseEventViewModel, hands the tapped
 * one back to whichever page subscribed to saveorupdateevent, then pops itself. The fetch starts
 * in the constructor once RefreshDataEvent is subscribed. The handler shows the list on success;
 * on failure it shows a toast, and it also opens the login page when authorization is missing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Framework.Result;
using System.Net.Http;
using Ralnerex.Framework.Core;
using Ralnerex.Framework.Service;
using Ralnerex.Framework.Model;
using Xamarin.Forms.Internals;
using Ralnerex.Core;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{
    public partial class AdverseEventDepart : ContentPage
    {
        /// <summary>
        /// Subscribers receive the chosen department's text.
        /// </summary>
        public delegate void saveorupdatedelegate(string depart);

        AdverseEventViewModel viewmodel;
        public event saveorupdatedelegate saveorupdateevent;
        public AdverseEventDepart()
        {
            InitializeComponent();
            Title = "不良事件部门选择";
            viewmodel = new AdverseEventViewModel("adversedepart");
            BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            // Started only after the RefreshDataEvent subscription, so its result reaches
            // Viewmodel_RefreshDataEvent.
            viewmodel.GetAdverseEventDepart();
            adverseParentDepart.ItemTemplate = new DataTemplate(typeof(AdverseTypeCellView));
            adverseParentDepart.ItemTapped += (sender, e) =>
            {
                var depart = e.Item as AdverseEventTypeEntity;
                if (saveorupdateevent != null)
                {
                    // Only TypeContent is handed back, and the page pops even when nobody has
                    // subscribed.
                    saveorupdateevent(depart.TypeContent);
                }
                Navigation.PopAsync();
            };
        }

        private void Viewmodel_RefreshDataEvent()
        {
            // Results are ignored unless the viewmodel reports "depart" as its current request,
            // and a flag not listed below falls through silently.
            if (viewmodel.currAdverse.Equals("depart"))
            {
                if (viewmodel.resultFlag == (int)ErrorCode.success)
                {
                    adverseParentDepart.ItemsSource = viewmodel.list_adversedepart;
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
                    // LoginPage is pushed above this picker, so returning from it lands back here.
                    Navigation.PushAsync(new LoginPage());
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                {
                    ShowToast(ToastNotificationType.Warning, "网络超时");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                {
                    ShowToast(ToastNotificationType.Warning, "网络异常");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                {
                    ShowToast(ToastNotificationType.Warning, "数据获取异常");
                }
                else
                { }
            }
        }

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }
    }
}
