/*
 * Implements the feedback module across three pages and one view model. QuestionFeedBack lists
 * suggestions with paged loading, QuestionFeedBackDetail shows a single entry and offers editing
 * only while it has no reply, and QuestionFeedBackAdd either creates an entry (string/flag
 * constructor) or edits one (SuggestionEntity constructor). The add and edit paths both check that
 * title and content are present before they call AddSuggestion or UpdateSuggestion. On success
 * they raise saveorupdateevent and pop back. QuestionFeedBackViewModel keeps the paging state and
 * a resultFlag that each call resets to success, and the list page's RefreshDataEvent handler
 * reads that flag to pick a toast or send the user to login.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XLabs.Forms.Controls;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Refit;
using Newtonsoft.Json;
using Ralnerex.NetImageView;
using Acr.UserDialogs;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
    public partial class QuestionFeedBackAdd : BaseLoginPage
    {
        QuestionFeedBackViewModel viewmodel;
        /// <summary>
        /// The picker index is turned into MsgType by adding 1, so "问题" at index 0 is sent as 1 and
        /// "建议" at index 1 as 2.
        /// </summary>
        List<string> listPicker = new List<string>() { "问题", "建议" };

        ToolbarItem toolSave;
        ApiSuggestion apiSuggestion;
        /// <summary>
        /// Set at the start of a save and reset on every path, so taps made while a save is being
        /// awaited are ignored.
        /// </summary>
        bool IsSaved;
        /// <summary>
        /// Raised after a successful save so the page that opened this one can refresh; it is
        /// null-checked because the opener does not always subscribe.
        /// </summary>
        public event saveorupdatedelegate saveorupdateevent;
        public delegate void saveorupdatedelegate();

        /// <summary>
        /// Fills the picker and selects the first option; both other constructors chain here
        /// through this(), so the controls are ready before they are read or set.
        /// </summary>
        public QuestionFeedBackAdd()
        {
            InitializeComponent();
            this.Title = "反馈中心";
            for (int i = 0; i < listPicker.Count; i++)
            {
                this.suggestPicker.Items.Add(listPicker[i]);
            }
            this.suggestPicker.SelectedIndex = 0;
        }

        /// <summary>
        /// 问题，建议
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="flag"></param>
        public QuestionFeedBackAdd(string entity, int flag)
            : this()
        {
            // The flag selects the save path: 1 adds a new suggestion, 0 sends an update, and any
            // other value saves nothing but still writes the log entry.
            viewmodel = new QuestionFeedBackViewModel("suggestionadd");
            apiSuggestion = new ApiSuggestion();
            toolSave = new ToolbarItem() { Text = "保存", Order = ToolbarItemOrder.Default };
            this.ToolbarItems.Add(toolSave);
            toolSave.Command = new Command(async () =>
            {
                // When a save is already running, the tap skips straight to the usage log below.
                if (!IsSaved)
                {
                    IsSaved = true;
                    if (flag == 1)
                    {
                        if (string.IsNullOrEmpty(suggestTitle.Text))
                        {
                            UserDialogs.Instance.Toast("请输入标题");
                        }
                        else if (string.IsNullOrEmpty(suggestContent.Text))
                        {
                            UserDialogs.Instance.Toast("请输入内容");
                        }
                        else
                        {
                            apiSuggestion.MsgType = suggestPicker.SelectedIndex+1;
                            apiSuggestion.Title = suggestTitle.Text;
                            apiSuggestion.Content = suggestContent.Text;
                            apiSuggestion.CreateDateTime = DateTime.Now;
                            // AddSuggestion returns true only when the server replies with
                            // MessageType "0"; every other outcome shows the same generic failure
                            // toast.
                            bool result = await viewmodel.AddSuggestion(apiSuggestion);
                            if (result)
                            {
                                if (saveorupdateevent != null)
                                {
                                    // The event fires before the pop, so the opener updates its
                                    // data before it becomes visible again.
                                    saveorupdateevent();
                                }
                                IsSaved = false;
                                await this.Navigation.PopAsync();
                                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success, "保存成功", 0.5);
                            }
                            else
                            {
                                IsSaved = false;
                                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "保存失败", 0.5);
                            }
                        }
                        // This reset also covers the validation-failure branches, which show a
                        // toast and send nothing.
                        IsSaved = false;
                    }
                    else if (flag == 0)
                    {
                        if (string.IsNullOrEmpty(suggestTitle.Text))
                        {
                            UserDialogs.Instance.Toast("请输入标题");
                        }
                        else if (string.IsNullOrEmpty(suggestContent.Text))
                        {
                            UserDialogs.Instance.Toast("请输入内容");
                        }
                        else
                        {
                            apiSuggestion.MsgType = suggestPicker.SelectedIndex + 1;
                            apiSuggestion.Title = suggestTitle.Text;
                            apiSuggestion.Content = suggestContent.Text;
                            apiSuggestion.CreateDateTime = DateTime.Now;
                            viewmodel.UpdateSuggestion(apiSuggestion);
                            if (saveorupdateevent != null)
                            {
                                saveorupdateevent();
                            }
                            await this.Navigation.PopAsync();
                        }
                        IsSaved = false;
                    }
                }
                // Logging runs on every tap, including ignored taps and failed validation.
                await viewmodel.applicationService.PostModuleUseLog("更多－反馈中心－新建", "保存", "", "");
            });
        }

        /// <summary>
        /// edit
        /// </summary>
        /// <param name="entity"></param>
        public QuestionFeedBackAdd(SuggestionEntity entity)
            : this()
        {
            // Stored MsgType 1 selects picker index 0. Type and title are then locked, so only the
            // content can change in edit mode.
            suggestPicker.SelectedIndex = entity.MsgType - 1;
            suggestTitle.Text = entity.Title;
            suggestContent.Text = entity.Content;
            suggestPicker.IsEnabled = false;
            suggestTitle.IsEnabled = false;
            viewmodel = new QuestionFeedBackViewModel("suggestionedit");
            apiSuggestion = new ApiSuggestion();
            toolSave = new ToolbarItem() { Text = "保存", Order = ToolbarItemOrder.Default };
            this.ToolbarItems.Add(toolSave);
            toolSave.Command = new Command(async (o) =>
            {
                apiSuggestion.MsgType = suggestPicker.SelectedIndex + 1;
                apiSuggestion.Title = suggestTitle.Text;
                apiSuggestion.Content = suggestContent.Text;
                // Carrying the existing Id makes the server update this record instead of creating
                // a new one.
                apiSuggestion.Id = entity.Id;

                // The edits are written into the caller's entity before validation; the detail
                // page holds this same object and reads it in its save handler to redisplay the
                // values.
                entity.MsgType = apiSuggestion.MsgType;
                entity.Title = apiSuggestion.Title;
                entity.Content = apiSuggestion.Content;

                if (string.IsNullOrEmpty(apiSuggestion.Title))
                {
                    UserDialogs.Instance.Toast("请输入标题");
                }
                else if (string.IsNullOrEmpty(apiSuggestion.Content))
                {
                    UserDialogs.Instance.Toast("请输入内容");
                }
                else
                {
                    dbApiMessage<int> isok = await viewmodel.UpdateSuggestion(apiSuggestion);
                    // A null result means UpdateSuggestion caught an exception; only a message
                    // with MessageType "0" counts as success.
                    if (isok != null && isok.MessageType=="0")
                    {
                        if (saveorupdateevent != null)
                        {
                            saveorupdateevent();
                        }
                        await this.Navigation.PopAsync();
                        ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Success, "编辑成功", 0.5);
                    }
                    else
                    {
                        // Shows "编辑失败" when no response arrived, otherwise the server's
                        // ErrorMessage, or an empty text when that is null.
                        ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, isok == null ? "编辑失败" : isok.ErrorMessage??"", 0.5);
                    }
                }
                await viewmodel.applicationService.PostModuleUseLog("更多－反馈中心－编辑", "保存", "", "");
            });
        }
    }

    public partial class QuestionFeedBackDetail : BaseLoginPage
    {
        QuestionFeedBackViewModel viewmodel;
        ToolbarItem toolEdit;

        public event saveorupdatedelegate saveorupdateevent;
        public delegate void saveorupdatedelegate();
        /// <summary>
        /// Keeps the displayed entity so SaveOrUpdatehandler can show the values the edit page
        /// wrote into it.
        /// </summary>
        SuggestionEntity edit;
        public QuestionFeedBackDetail()
        {
            InitializeComponent();
            this.Title = "反馈中心";
        }

        public QuestionFeedBackDetail(SuggestionEntity entity)
            : this()
        {
            // The parameterless view model leaves listSuggest null; this page uses it only for
            // applicationService logging.
            viewmodel = new QuestionFeedBackViewModel();
            edit = entity;
            toolEdit = new ToolbarItem() { Text = "编辑", Order = ToolbarItemOrder.Default };
            toolEdit.Command = new Command(async (c) =>
            {
                // Opens the edit-mode add page on the same entity object and listens for its save.
                var questionaddpage = new QuestionFeedBackAdd(entity);
                questionaddpage.saveorupdateevent += SaveOrUpdatehandler;
                await this.Navigation.PushAsync(questionaddpage);
                await viewmodel.applicationService.PostModuleUseLog("更多－反馈中心－详情", "编辑", "", "");
            });
            {
                suggestTitle.Text = entity.Title;
                suggestContent.Text = entity.Content;
                suggestType.Text = entity.Type;
                suggestCreateTime.Text = entity.CreateDateTimee;
                suggestReply.Text = entity.Reply;
                suggestReplyTime.Text = entity.ReplyDateTimee;

                // The edit button is added only for entries without a reply, so replied feedback
                // is read-only.
                if (!entity.IsReply)
                {
                    this.ToolbarItems.Add(toolEdit);
                }
            }
        }

        /// <summary>
        /// Runs when the edit page saves, and refreshes title, content and type from the shared
        /// entity; the reply fields are left as first shown.
        /// </summary>
        private void SaveOrUpdatehandler()
        {
            if (edit != null)
            {
                suggestTitle.Text = edit.Title;
                suggestContent.Text = edit.Content;
                suggestType.Text = edit.Type;
            }
        }

    }

    public class QuestionFeedBackViewModel : XLabs.Forms.Mvvm.ViewModel
    {
        /// <summary>
        /// Created only by the "question" constructor; instances built any other way have it null.
        /// </summary>
        public ObservableCollection<SuggestionEntity> listSuggest;

        public event RefreshDataDelegate RefreshDataEvent;
        public delegate void RefreshDataDelegate();
        /// <summary>
        /// Zero-based index of the last page loaded; GetSuggestion and RefreshCurrent set it, and
        /// LoadNextPage moves it forward.
        /// </summary>
        int currentSuggestPage = 0;
        int suggestPageSize = 20;
        /// <summary>
        /// Cleared when a next-page fetch returns no items; GetSuggestion and RefreshCurrent set it
        /// back to true.
        /// </summary>
        public bool NeedLoadMore = true;

        /// <summary>
        /// Refit client built on the shared HttpClient; each call passes AppGlobal.Token
        /// separately.
        /// </summary>
        IEmployTrainApi employTrainApi = RestService.For<IEmployTrainApi>(AppGlobal.GetHttpclient());
        public ApplicationService applicationService = new ApplicationService();

        /// <summary>
        /// Outcome of the latest call as an ErrorCode value; each call resets it to success first,
        /// and the page reads it when RefreshDataEvent fires.
        /// </summary>
        public int resultFlag = (int)ErrorCode.success;

        public QuestionFeedBackViewModel()
        {

        }

        /// <summary>
        /// The type string only decides whether listSuggest is created: "question" creates it, and
        /// "suggestionadd", "suggestionedit" or anything else leave it null.
        /// </summary>
        public QuestionFeedBackViewModel(string type)
        {
            if (type == "question")
            {
                listSuggest = new ObservableCollection<SuggestionEntity>();
            }
            else if (type == "suggestionadd")
            {

            }
            else if (type == "suggestionedit")
            {

            }
        }

        /// <summary>
        /// Being async void, callers cannot await it; completion is signalled only by
        /// RefreshDataEvent in the finally block, which runs on success and on every caught
        /// failure. The loading dialog closes when the using block ends.
        /// </summary>
        public async void GetSuggestion(int page, int pagesize)
        {
            resultFlag = (int)ErrorCode.success;
            currentSuggestPage = page;
            NeedLoadMore = true;
            using (UserDialogs.Instance.Loading("加载中"))
            {
                try
                {
                    var result = await employTrainApi.GetSuggestion(page, pagesize, AppGlobal.Token);
                    if (result != null && result.Result != null)
                    {
                        // The collection is refilled in place, so a ListView bound to it sees the
                        // change; when the result is null the old items stay.
                        listSuggest.Clear();
                        foreach (var item in result.Result)
                        {
                            listSuggest.Add(new SuggestionEntity(item));
                        }
                    }
                }
                catch (ApiException refiterrorex)
                {
                    // Status 401 maps to unauthorized, 504 to GatewayTimeout, and any other HTTP
                    // error to General_Exception; non-Refit exceptions become Other_Exception
                    // below.
                    if (refiterrorex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        resultFlag = (int)ErrorCode.unauthorized;
                    }
                    else if (refiterrorex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    {
                        resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    else
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (Exception ex)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                finally
                {
                    RefreshDataEvent();
                }
            }
        }

        /// <summary>
        /// Returns true only for MessageType "0"; any other server reply returns false with
        /// resultFlag left at success, while exceptions set resultFlag through ApiResultFlag.Of.
        /// </summary>
        public async Task<bool> AddSuggestion(ApiSuggestion entity)
        {
            resultFlag = (int)ErrorCode.success;
            try
            {
                var result = await employTrainApi.AddNewSuggestion(entity, AppGlobal.Token);
                if (result.MessageType == "0")
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                resultFlag = ApiResultFlag.Of(ex);
            }
            return false;
        }

        /// <summary>
        /// 编辑意见
        /// </summary>
        /// <param name="entity"></param>
        public async Task<dbApiMessage<int>> UpdateSuggestion(ApiSuggestion entity)
        {
            // Returns the server message as is, or null after an exception, with resultFlag set by
            // ApiResultFlag.Of.
            resultFlag = (int)ErrorCode.success;
            try
            {
                return await employTrainApi.UpdateSuggestion(entity, AppGlobal.Token);
            }
            catch (Exception ex)
            {
                resultFlag = ApiResultFlag.Of(ex);
                return null;
            }
        }

        void SuccessHandlerAN(string _type, object message)
        {
            var content = (dbApiMessage<int>)message;
        }

        /// <summary>
        /// 下拉刷新
        /// </summary>
        public async void RefreshCurrent()
        {
            // Page 0 is fetched into a new collection, then listSuggest is pointed at it. Clearing
            // the old collection empties any ListView still bound to it, so the RefreshDataEvent
            // handler has to rebind ItemsSource to the new listSuggest.
            currentSuggestPage = 0;
            NeedLoadMore = true;
            ObservableCollection<SuggestionEntity> resultTemp = new ObservableCollection<SuggestionEntity>();
            var result = await employTrainApi.GetSuggestion(currentSuggestPage, suggestPageSize, AppGlobal.Token);
            if (result != null && result.Result != null)
            {
                foreach (var item in result.Result)
                {
                    resultTemp.Add(new SuggestionEntity(item));
                }
            }
            listSuggest.Clear();
            listSuggest = resultTemp;
            RefreshDataEvent();
        }

        /// <summary>
        /// 加载下一页
        /// </summary>
        public async Task<bool> LoadNextPage()
        {
            resultFlag = (int)ErrorCode.success;
            // The counter moves forward before the fetch and is moved back on a null result or an
            // exception, so the same page is asked for again next time. For example, with page 0
            // loaded this requests page 1; if that fails the counter returns to 0 and the next
            // call asks for page 1 again.
            currentSuggestPage++;
            try
            {
                var result = await employTrainApi.GetSuggestion(currentSuggestPage, suggestPageSize, AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    foreach (var item in result.Result)
                    {
                        listSuggest.Add(new SuggestionEntity(item));
                    }
                    // An empty page still returns true and keeps the counter advanced, but turns
                    // off further loading through NeedLoadMore.
                    if (result.Result.Count == 0)
                    {
                        NeedLoadMore = false;
                    }
                    return true;
                }
                currentSuggestPage--;
                return false;
            }
            catch (ApiException refiterrorex)
            {
                if (refiterrorex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (refiterrorex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                currentSuggestPage--;
                return false;
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.Other_Exception;
                currentSuggestPage--;
                return false;
            }
        }
    }

    public partial class QuestionFeedBack : BaseLoginPage
    {
        QuestionFeedBackViewModel viewmodel;
        ToolbarItem tool_Add;

        public QuestionFeedBack()
        {
            InitializeComponent();
            this.Title = "反馈中心";
            // Opens the add page in new mode (flag 1) without subscribing to its event; the list
            // reloads in OnAppearing when this page shows again.
            tool_Add = new ToolbarItem() { Text = "新建" };
            this.ToolbarItems.Add(tool_Add);
            tool_Add.Command = new Command(async () =>
            {
                await this.Navigation.PushAsync(new QuestionFeedBackAdd("", 1));
                await viewmodel.applicationService.PostModuleUseLog("更多－反馈中心", "新建", "", "");
            });
            // The "question" type is needed here because it is the only one that creates
            // listSuggest, which ItemAppearing and GetSuggestion both use.
            viewmodel = new QuestionFeedBackViewModel("question");
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            listQuestion.ItemTemplate = new DataTemplate(typeof(SuggestionCellView));
            this.listQuestion.ItemTapped += ListQuestion_ItemTapped;
            this.listQuestion.ItemAppearing += async (sender, e) =>
            {
                // Skips while a load is running, after an empty page has ended paging, or when
                // nothing is loaded yet.
                if (isLoading || !viewmodel.NeedLoadMore || viewmodel.listSuggest.Count == 0)
                    return;
                // Reference comparison with the last loaded entry; LoadNextPage appends to the
                // bound collection directly, so new rows show up without RefreshDataEvent.
                if (e.Item == viewmodel.listSuggest[viewmodel.listSuggest.Count - 1])
                {
                    isLoading = true;
                    await viewmodel.LoadNextPage();
                    isLoading = false;
                }
            };
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this flag is false before any
        /// ItemAppearing handler can read it.
        /// </summary>
        bool isLoading = false;

        private async void ListQuestion_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SuggestionEntity entity = e.Item as SuggestionEntity;
            // Pushed without a subscription; returning to this page runs OnAppearing, which
            // reloads from page 0.
            await this.Navigation.PushAsync(new QuestionFeedBackDetail(entity));
            await viewmodel.applicationService.PostModuleUseLog("更多－反馈中心", entity.Title, "", "");
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each time the page appears while logged in, paging restarts at page 0 with 20 items,
            // replacing any further pages that were loaded.
            if (AppGlobal.LoginStatus)
            {
                viewmodel.GetSuggestion(0, 20);
            }
        }
        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                // Binds when the list is null or has items; an empty result leaves the previous
                // ItemsSource in place.
                if (viewmodel.listSuggest == null || viewmodel.listSuggest.Count != 0)
                {
                    listQuestion.ItemsSource = viewmodel.listSuggest;
                }
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                //请重新登录
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期", 0.5);
                // Clearing LoginStatus stops OnAppearing from fetching again until the flag is set
                // back to true.
                AppGlobal.LoginStatus = false;
                this.Navigation.PushAsync(new LoginPage());
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络超时", 0.5);
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络异常", 0.5);
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常", 0.5);
            }
        }

    }
}
