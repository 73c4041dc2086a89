/*
 * Lists consultations for one of the user's departments, filtered by two segment controls. The
 * first control picks the direction: requests to other departments or consultations received. Its
 * text becomes the page Title, which getApply turns into the viewmodel query key. The second
 * control picks a status, which getApplyByIndex maps to a status code. A toolbar action sheet
 * switches the department. Every change goes through getApply, which builds a new
 * ConsultationViewModel, rebinds the page and subscribes RefreshHandler. Reaching the last row
 * loads the next page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace PocketDoctor
{
    public partial class PatientMyConsultation : ContentPage
    {
        //会诊主题名称
        private string currentTitle = "";
        //登陆人科室
        private string defaultDeptCode = "";

        private string defaultDeptName = "";

        private ConsultationViewModel viewModel;

        private bool isLoading = false;

        private List<dbUserDeptPermissions> listUserDept;

        private Dictionary<string, string> dicUserDept;

        private ToolbarItem toolbar = null;

        List<string> seglist_ConType = new List<string> { "请他科会诊", "接收会诊" };

        List<string> seglist_ConState = new List<string> { "全部", "待接受", "已接受", "已完成"};

        /// <summary>
        /// Direction selector; its selected text is copied into Title, which later queries read.
        /// </summary>
        SegmentControl seg_controls;

        /// <summary>
        /// Status selector; its index is re-read whenever direction or department changes, so the
        /// filter is kept.
        /// </summary>
        SegmentControl seg_State;

        public PatientMyConsultation()
        {
            InitializeComponent();
        }

        public PatientMyConsultation(string title) : this()
        {
            seg_controls = new SegmentControl();
            seg_controls.IsVisible = true;
            seg_controls.TintColor = Color.FromHex("#1DCBF0");
            foreach (var k in seglist_ConType)
            {
                seg_controls.AddSegment(k);
            }
            seg_controls.SelectedSegment = 0;
            seg_controls.SelectedSegmentChanged += (sender, segmentIndex) => { changeSelected(segmentIndex); };
            this.layout_patient.Children.Add(seg_controls);

            seg_State = new SegmentControl();
            seg_State.IsVisible = true;
            seg_State.TintColor = Color.FromHex("#1DCBF0");
            foreach (var k in seglist_ConState)
            {
                seg_State.AddSegment(k);
            }
            seg_State.SelectedSegment = 0;
            seg_State.SelectedSegmentChanged += (sender, segmentIndex) => { stateChangeSelected(segmentIndex); };
            this.layout_button.Children.Add(seg_State);

            listUserDept = new List<dbUserDeptPermissions>();
            dicUserDept = new Dictionary<string, string>();
            listUserDept = App.Database.GetUserDept();
            foreach (var item in listUserDept)
            {
                // Department codes must be unique, because Dictionary.Add throws on a repeated
                // key.
                dicUserDept.Add(item.DeptCode, item.DeptName);
            }

            // The first stored department is the default. With none, code and name stay empty
            // strings and the toolbar text is empty.
            if ((listUserDept != null) && (listUserDept.Count > 0))
            {
                defaultDeptCode = listUserDept[0].DeptCode;
                defaultDeptName = listUserDept[0].DeptName;
            }

            // Names in the same order as listUserDept, shown as the action sheet's options.
            string[] useritems = new string[listUserDept.Count];
            for (int j = 0; j < listUserDept.Count; j++)
            {
                useritems[j] = listUserDept[j].DeptName;
            }

            this.toolbar = new ToolbarItem
            {
                Text = defaultDeptName,
                Command = new Command(async () =>
                {
                    string action = await DisplayActionSheet("选择科室", "取消", null, useritems);
                    // A null result or the cancel text means the department is left as it was.
                    if ((action != null) && (action != "取消"))
                    {
                        // Reverse lookup from name to code. If two departments share a name, the
                        // last matching key wins.
                        foreach (KeyValuePair<string, string> kvp in dicUserDept)
                        {
                            if (kvp.Value == action)
                            {
                                defaultDeptCode = kvp.Key;
                            }
                        }
                        defaultDeptName = action;
                        if (toolbar != null)
                        {
                            toolbar.Text = action;
                        }
                        // Reloads with the current status segment, so only the department changes.
                        getApplyByIndex(seg_State.SelectedSegment);
                    }

                    // Logged even on cancel, with whatever department is current. viewModel
                    // already exists here because getApply runs in the constructor before any tap.
                    await viewModel.applicationService.PostModuleUseLog("会诊管理－" + title, "选择科室", defaultDeptName + " " + defaultDeptCode);
                })
            };
            ToolbarItems.Add(toolbar);

            this.Title = seglist_ConType[0];
            // Runs after the default department is set, because getApply passes defaultDeptCode
            // and defaultDeptName to the viewmodel.
            getApply(this.Title, "");

            // With pull-to-refresh off, the Refreshing handler below is not triggered by a pull
            // gesture.
            this.listviewConsu.IsPullToRefreshEnabled = false;



            listviewConsu.ItemTapped += (sender, e) =>
            {
                var item = (ConsultationEntity)e.Item;
                Navigation.PushAsync(new PatientMyConsultationDetail(item));
            };

            listviewConsu.Refreshing += (sender, e) =>
            {
                viewModel.RefreshCurrent(defaultDeptCode, defaultDeptName);
                listviewConsu.IsRefreshing = false;
            };

            listviewConsu.ItemAppearing += (sender, e) =>
            {
                if (isLoading || (viewModel.listConsultation.Count == 0))
                {
                    return;
                }
                // Compared by Conno with the last loaded consultation; only that row starts a
                // next-page load, and isLoading blocks repeats.
                if ((e.Item as ConsultationEntity).Conno == viewModel.listConsultation[viewModel.listConsultation.Count - 1].Conno)
                {
                    LoadItems();
                }
            };

        }

        private async void changeSelected(int segmentIndex)
        {
            // Title must be updated before getApplyByIndex, which reads Title to build the query
            // key.
            this.Title = seglist_ConType[segmentIndex];
            getApplyByIndex(seg_State.SelectedSegment);
        }

        private void stateChangeSelected(int segmentIndex)
        {
            getApplyByIndex(segmentIndex);
        }

        private void getApplyByIndex(int segmentIndex)
        {
            // Status segment index to status code: 0 gives "" (all), 1 gives "0", 2 gives "1", 3
            // gives "3". Any other index loads nothing.
            switch (segmentIndex)
            {
                case 0:
                    getApply(Title,"");
                    break;
                case 1:
                    getApply(Title, "0");
                    break;
                case 2:
                    getApply(Title, "1");
                    break;
                case 3:
                    getApply(Title, "3");
                    break;
                default:
                    break;
            }

        }


        private void getApply(string title, string applystatus)
        {
            // A new viewmodel on every filter change. The key is the direction text plus "-科室",
            // for example "接收会诊-科室".
            viewModel = new ConsultationViewModel(title + "-科室", defaultDeptCode, defaultDeptName,applystatus);

            this.BindingContext = viewModel;

            viewModel.RefreshDataEvent += RefreshHandler;

            listviewConsu.ItemTemplate = new DataTemplate(typeof(ConsultationManageCellView));

            // The binding resolves against the BindingContext set above, so it follows the new
            // viewmodel.
            listviewConsu.SetBinding(ListView.ItemsSourceProperty, "listConsultation");
        }



        async Task LoadItems()
        {
            isLoading = true;
            await viewModel.LoadNextPage(defaultDeptCode, defaultDeptName);
            isLoading = false;
        }

        private void RefreshHandler()
        {
            if (viewModel.resultFlag == (int)ErrorCode.success)
            {
                if (viewModel.listConsultation.Count != 0)
                {
                    // 65 units per row, so 10 consultations give a height of 650.
                    this.listviewConsu.HeightRequest = viewModel.listConsultation.Count * 65;

                    this.listviewConsu.ItemsSource = viewModel.listConsultation;
                }
            }
            else
            {
                if (viewModel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
                    Navigation.PushAsync(new LoginPage());
                }
                else
                {
                    if (viewModel.resultFlag == (int)ErrorCode.GatewayTimeout)
                    {
                        ShowToast(ToastNotificationType.Warning, "网络超时");
                    }
                    else
                    {
                        if (viewModel.resultFlag == (int)ErrorCode.Other_Exception)
                        {
                            ShowToast(ToastNotificationType.Warning, "网络异常");
                        }
                        else
                        {
                            if (viewModel.resultFlag == (int)ErrorCode.General_Exception)
                            {
                                ShowToast(ToastNotificationType.Warning, "数据获取异常");
                            }
                        }
                    }
                }

            }

        } 
        /// <summary>
        /// async void, so callers do not wait. The title is "操作 " plus the lower-cased type, shown
        /// for one second.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }

    }
}
