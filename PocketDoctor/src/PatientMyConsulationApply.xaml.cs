/*
 * Lists consultation requests, filtered by two segment controls. The first control picks the type,
 * and its text becomes the page title. The second control picks a state. Each change calls
 * getApply, which builds a new ConsultationViewModel keyed by title plus "-医生" and a status code,
 * then rebinds the list to its listConsultation. Tapping a row opens PatientMyConsultationDetail
 * and then posts a usage log. When the last row appears, LoadItems fetches the next page, with
 * isLoading blocking overlapping fetches. RefreshHandler sizes the list from its row count or
 * shows a toast for each error code.
 */
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System;
using System.Collections.Generic;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace PocketDoctor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientMyConsulationApply : ContentPage
    {
        /// <summary>
        /// This is replaced on every filter change, so paging and list state start over with each
        /// new query.
        /// </summary>
        ConsultationViewModel viewModel;
        bool isLoading;

        SegmentControl  seg_controls;
        SegmentControl seg_State;

        string currentTitle = "";
        /// <summary>
        /// 当前人默认科室
        /// </summary>
        string defaultDeptCode = "";
        string defaultDeptName = "";

        /// <summary>
        /// The order here is the segment index, which changeSelected uses to pick the page title.
        /// </summary>
        List<string> seglist_ConType = new List<string>  (){  "申请会诊", "接收会诊" };
        /// <summary>
        /// These indexes must stay in step with the cases in getApplyByIndex, which turn them into
        /// status codes.
        /// </summary>
        List<string> seglist_ConState = new List<string>() {  "全部", "待接受", "已接受","已完成" };

        public PatientMyConsulationApply()
        {
            InitializeComponent();
        }
        /// <summary>
        /// title参数为“会诊管理-我的申请” title参数为“会诊管理-我的会诊-医生”
        /// </summary>
        /// <param name="title"></param>
        public PatientMyConsulationApply(string title):this()
        {
            seg_controls = new SegmentControl();
            seg_controls.IsVisible = true;
            seg_controls.TintColor = Color.FromHex("#1DCBF0");
            foreach (var item in seglist_ConType)
            {
                seg_controls.AddSegment(item);
            }
            // Both controls start at index 0, which matches the first getApply call below: the
            // first type with all states.
            seg_controls.SelectedSegment = 0;
            seg_controls.SelectedSegmentChanged += (sender, segmentIndex) =>
            {
                changeSelected(segmentIndex);
            };
            layout_patient.Children.Add(seg_controls);

            seg_State = new SegmentControl();
            seg_State.IsVisible = true;
            seg_State.TintColor = Color.FromHex("#1DCBF0");
            foreach (var item in seglist_ConState)
            {
                seg_State.AddSegment(item);
            }
            seg_State.SelectedSegment = 0;
            seg_State.SelectedSegmentChanged += (sender, segmentIndex) =>
            {
                stateChangeSelected(segmentIndex);
            };
            layout_button.Children.Add(seg_State);


            this.Title = seglist_ConType[0];

            getApply(this.Title,"");

            // Pull-to-refresh is turned off, so the Refreshing handler below is not fired by a
            // user pull.
            listviewConsu.IsPullToRefreshEnabled = false;
            //被选中
            listviewConsu.ItemTapped += async (sender, e) =>
            {
                ConsultationEntity apiConsu = (ConsultationEntity)e.Item;
                await Navigation.PushAsync(new PatientMyConsultationDetail(apiConsu));
                // This runs after PushAsync completes, meaning once the detail page is shown and
                // not when it is closed. The log text joins Applynum and Zyh with a space.
                await viewModel.applicationService.PostModuleUseLog("会诊管理－我的申请", "进入详情", apiConsu.Applynum+ " "+ apiConsu.Zyh, "");
            };

            listviewConsu.Refreshing += (sender, e) =>
            {
                viewModel.RefreshCurrent(defaultDeptCode,defaultDeptName);
                listviewConsu.IsRefreshing = false;
            };


            //列表滚动到底部
            listviewConsu.ItemAppearing += (sender, e) =>
            {
                if (isLoading || viewModel.listConsultation.Count == 0)
                {
                    return;
                }
                // The check matches by Conno, so any row whose Conno equals the last row's starts
                // a page load.
                if ((e.Item as ConsultationEntity).Conno == viewModel.listConsultation[viewModel.listConsultation.Count - 1].Conno)
                {
                    // The call is not awaited. isLoading is set before its first await, which
                    // keeps further rows from starting another load.
                    LoadItems();
                }
            };
        }

        /// <summary>
        /// A type change keeps the current state filter by rerunning the query with seg_State's
        /// selected index.
        /// </summary>
        async void changeSelected(int segmentIndex)
        {
            this.Title = seglist_ConType[segmentIndex];
            getApplyByIndex(seg_State.SelectedSegment);
        }
        /// <summary>
        /// 根据状态进行查询
        /// </summary>
        /// <param name="segmentIndex"></param>
        void stateChangeSelected(int segmentIndex)
        {
            getApplyByIndex(segmentIndex);
        }
        /// <summary>
        /// Maps a state index to a status code: 0 gives "", 1 gives "0", 2 gives "1" and 3 gives
        /// "3". Any other index runs no query.
        /// </summary>
        void getApplyByIndex(int segmentIndex)
        {
            switch (segmentIndex)
            {
                case 0:
                    getApply(this.Title, "");
                    break;
                //待接受
                case 1:
                    getApply(this.Title, "0");
                    break;
                //已接受
                case 2:
                    getApply(this.Title, "1");
                    break;
                //已完成
                case 3:
                    getApply(this.Title, "3");
                    break;
                default:
                    break;
            }
        }

        void getApply(string title,string applystatus)
        {
            // For example, the type "申请会诊" with "已完成" selected builds the key "申请会诊-医生" with
            // status "3".
            viewModel = new ConsultationViewModel(title + "-医生", "", "",applystatus);

            this.BindingContext = viewModel;

            viewModel.RefreshDataEvent += RefreshHandler;

            listviewConsu.ItemTemplate = new DataTemplate(typeof(ConsultationApplyCellView));

            // The binding is by property name on the new BindingContext, so the list follows the
            // view model just created.
            listviewConsu.SetBinding(ListView.ItemsSourceProperty, "listConsultation");

        }
        async System.Threading.Tasks.Task LoadItems()
        {
            isLoading = true;
            await viewModel.LoadNextPage(defaultDeptCode, defaultDeptName);
            isLoading = false;
        }

        void RefreshHandler()
        {
            if (viewModel.resultFlag == (int)ErrorCode.success)
            {
                if (viewModel.listConsultation.Count != 0)
                {
                    //根据数据来源设置高度
                    listviewConsu.HeightRequest = viewModel.listConsultation.Count * 65;
                    listviewConsu.ItemsSource = viewModel.listConsultation;
                }

            }
            else if (viewModel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");

                Navigation.PushAsync(new LoginPage());

            }
            else if (viewModel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(ToastNotificationType.Error, "网络超时");
            }
            else if (viewModel.resultFlag == (int)ErrorCode.Other_Exception || viewModel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(ToastNotificationType.Error, "获取数据失败");
            }
        }
        /// <summary>
        /// Callers do not await the toast. Its title is "操作 " plus the lower-cased type name, for
        /// example "操作 error".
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
