/*
 * Lets the user pick an adverse-event type in two steps, first a parent list and then a child list
 * loaded for the chosen parent. It passes back a combined "parent-child" string through
 * saveorupdateevent, then pops itself. Only the constructor that takes a string creates the
 * viewmodel and wires the lists; the parameterless one just loads the XAML. TagType builds up the
 * choice across the two taps, and the refresh handler routes each result by the viewmodel's
 * currAdverse value.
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
    public partial class AdverseEventType : ContentPage
    {
        public delegate void saveorupdatedelegate(string type);

        AdverseEventViewModel viewmodel;
        public event saveorupdatedelegate saveorupdateevent;
        /// <summary>
        /// Built up across taps: a parent tap resets it to the parent text, and a child tap appends
        /// "-" and the child text.
        /// </summary>
        string TagType = "";
        public AdverseEventType()
        {
            InitializeComponent();
            
        }

        public AdverseEventType(string type) : this()
        {
            Title = "不良事件类型";
            viewmodel = new AdverseEventViewModel("adversetype");
            BindingContext = viewmodel;
            
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            // Parent types are fetched at once; child types are fetched only after a parent is
            // tapped.
            viewmodel.GetAdverseEventParentType();
            adverseParentType.ItemTemplate = new DataTemplate(typeof(AdverseTypeCellView));
            adverseChildType.ItemTemplate = new DataTemplate(typeof(AdverseTypeCellView));
             adverseParentType.ItemTapped += (sender,e)=>
              {
                  // Reset first so that tapping a second parent replaces the first instead of
                  // extending it: tapping parent A, then parent B, leaves "B".
                  TagType = "";
                  var typeEntity = e.Item as AdverseEventTypeEntity;
                  TagType = TagType + typeEntity.TypeContent;
                  viewmodel.GetAdverseEventChildType(typeEntity.TypeId);
                  
              };
             adverseChildType.ItemTapped += (sender, e) =>
               {
                   var typeEntity = e.Item as AdverseEventTypeEntity;
                   // Tapping child B under parent A gives "A-B", which is the string handed to the
                   // subscriber.
                   TagType = TagType + "-" + typeEntity.TypeContent;
                   if (saveorupdateevent != null)
                   {
                       saveorupdateevent(TagType);
                   }
                   Navigation.PopAsync();
               };
        }

        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.currAdverse.Equals("parent"))
            {
                if (viewmodel.resultFlag == (int)ErrorCode.success)
                {
                    adverseParentType.ItemsSource = viewmodel.list_adverseparent_type;
                }
              
            }
            else if (viewmodel.currAdverse.Equals("child"))
            {
                if (viewmodel.resultFlag == (int)ErrorCode.success)
                {
                    // Clearing ItemsSource first means the list sees a changed value even when the
                    // viewmodel hands back the same list object, so the new children are shown.
                    adverseChildType.ItemsSource = null;
                    adverseChildType.ItemsSource = viewmodel.list_adversechild_type;
                }

            }

            // Error flags are checked outside the parent and child branches, so a failure toast
            // appears for either request; unauthorized also pushes LoginPage over this picker.
            if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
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

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }
    }
}
