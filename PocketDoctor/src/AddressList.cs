/*
 * Lets a user type a notice and send it to a contact group. The page checks and confirms the text,
 * wraps it with the group's member id and name in a GroupMessageEntity, and hands it to a
 * ContactViewModel. The view model reports the outcome by raising RefreshDataEvent and setting
 * MessageStatus, and the page turns that into a toast. Only the constructor that takes a group
 * creates the view model and wires the send button, so that constructor has to be used.
 */
using Ralnerex.Framework;
using PocketDoctor;
using System;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class SendMessage : ContentPage
    {
        /// <summary>
        /// Created and subscribed in the group constructor; the send handler and the refresh
        /// handler both dereference it.
        /// </summary>
        ContactViewModel viewmodel;
        private ApiContactGroup TagContactGroup;

        /// <summary>
        /// Copied from the group at construction and sent with every message from this page.
        /// </summary>
        string GroupName = "";
        int MemberId = 0;
        string MessageContent = "";

        public SendMessage()
        {
            InitializeComponent();

            this.Title = "群发消息";
        }

        public SendMessage(ApiContactGroup entity):this()
        {

            viewmodel = new ContactViewModel("sendmessage");
            BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            TagContactGroup = entity;
            GroupName = entity.Name;
            MemberId = entity.MemberId;

            sendBtn.Clicked += SendBtn_Clicked;
        }

        /// <summary>
        /// Runs when the view model signals a send result. Only "success", which also clears the
        /// input, and "failed" are handled; any other status is ignored.
        /// </summary>
        private void Viewmodel_RefreshDataEvent()
        {
            var type = viewmodel.MessageStatus;
            switch (type)
            {
                case "success":
                    messageContent.Text = "";
                    ShowToast(ToastNotificationType.Success, "发送成功");
                    break;
                case "failed":
                    ShowToast(ToastNotificationType.Error, "发送失败");
                    break;
            }
        }

        async void SendBtn_Clicked(object sender, EventArgs e)
        {
            // Null is checked first because Trim on null would throw; text made only of whitespace
            // also counts as empty.
            if (messageContent.Text == null || string.IsNullOrEmpty(messageContent.Text.Trim()))
            {
                ShowToast(ToastNotificationType.Warning,"内容不能为空");
                return;
            }

            // Nothing is sent unless the user confirms; cancelling returns and leaves the typed
            // text in place.
            if (!await this.DisplayAlert("发送消息", "是否群发到企业号中，仅供通知使用，无法在微信中回复？",  "确定", "取消"))
            {
                return;
            }

            MessageContent = messageContent.Text.Trim();
            viewmodel.SendMessageToGroup(new GroupMessageEntity(MessageContent, MemberId, GroupName));
        }

        /// <summary>
        /// The toast title is "操作 " plus the lowercased enum name, so Success gives "操作 success".
        /// The toast is shown for one second.
        /// </summary>
        async void ShowToast(ToastNotificationType type, string msg)
        {
            var notificator = DependencyService.Get<IToastNotificator>();
            var result = await notificator.Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }
    }

    public class GroupMessageEntity
    {
        public string Content { get; set; }

        public int MemberId { get; set; }

        public string Name { get; set; }

        public GroupMessageEntity()
        {

        }

        public GroupMessageEntity(string content, int memberid, string name)
        {
            Content = content;
            MemberId = memberid;
            Name = name;
        }
    }
}
