// Stand-in for Acr.UserDialogs: written from the members PocketDoctor calls. Action sheets go through Xamarin.Forms'
// own page API (the device answers them); loading/progress dialogs and toasts have no Xamarin.Forms counterpart and are
// published as static state and events on UserDialogs for the device to show.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Gradient, Clear, None }

    public interface IProgressDialog : IDisposable
    {
        int PercentComplete { get; set; }
        void SetCancel(Action onCancel, string cancelText = "Cancel");
        void Hide();
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        void Toast(string message, int timeoutSeconds = 3);
        void ActionSheet(ActionSheetConfig config);
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action) { Text = text; Action = action; }

        public string Text { get; private set; }
        public Action Action { get; private set; }
    }

    public class ActionSheetConfig
    {
        public ActionSheetConfig() { Options = new List<ActionSheetOption>(); }

        public IList<ActionSheetOption> Options { get; private set; }
        public ActionSheetOption Cancel { get; private set; }

        public ActionSheetConfig Add(string text, Action action = null)
        {
            Options.Add(new ActionSheetOption(text, action));
            return this;
        }

        public ActionSheetConfig SetCancel(string text = null, Action action = null)
        {
            Cancel = new ActionSheetOption(text ?? "Cancel", action);
            return this;
        }
    }

    /// <summary>A loading indicator (Loading/ShowLoading) or a progress bar (Progress) while IsShowing.</summary>
    public class ProgressDialog : IProgressDialog
    {
        int percent;
        Action onCancel;

        public ProgressDialog(string title, bool isDeterministic) { Title = title; IsDeterministic = isDeterministic; }

        public string Title { get; private set; }
        /// <summary>True for a progress bar (PercentComplete counts), false for a spinner.</summary>
        public bool IsDeterministic { get; private set; }
        public bool IsShowing { get; private set; }
        /// <summary>Text of the cancel button; null when the dialog has none.</summary>
        public string CancelText { get; private set; }

        public int PercentComplete
        {
            get { return percent; }
            set { percent = value; UserDialogs.OnChanged(); }
        }

        public void SetCancel(Action onCancel, string cancelText = "Cancel")
        {
            this.onCancel = onCancel;
            CancelText = cancelText;
            UserDialogs.OnChanged();
        }

        public void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            UserDialogs.Open(this, true);
        }

        public void Hide()
        {
            if (!IsShowing) return;
            IsShowing = false;
            UserDialogs.Open(this, false);
        }

        /// <summary>The user pressed the cancel button: hides the dialog and runs the cancel action.</summary>
        public void Cancel()
        {
            Hide();
            if (onCancel != null) onCancel();
        }

        public void Dispose() { Hide(); }
    }

    public class UserDialogs : IUserDialogs
    {
        static readonly List<ProgressDialog> showing = new List<ProgressDialog>();
        ProgressDialog loading;

        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>Device hook: the loading and progress dialogs shown now, oldest first.</summary>
        public static ProgressDialog[] Showing
        {
            get { lock (showing) return showing.ToArray(); }
        }

        /// <summary>Device hook: a dialog was shown or hidden, or its progress or cancel button changed.</summary>
        public static event EventHandler Changed;

        /// <summary>Device hook: a toast (message, seconds to show it).</summary>
        public static event Action<string, int> Toasted;

        internal static void Open(ProgressDialog dialog, bool show)
        {
            lock (showing)
            {
                if (show) showing.Add(dialog);
                else showing.Remove(dialog);
            }
            OnChanged();
        }

        internal static void OnChanged()
        {
            var handler = Changed;
            if (handler != null) handler(null, EventArgs.Empty);
        }

        /// <summary>
        /// maskType is ignored in this stub, unlike Acr.UserDialogs, which uses it for the
        /// background behind the dialog.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return Create(title, false, onCancel, cancelText, show);
        }

        public IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return Create(title, true, onCancel, cancelText, show);
        }

        static ProgressDialog Create(string title, bool isDeterministic, Action onCancel, string cancelText, bool show)
        {
            var dialog = new ProgressDialog(title, isDeterministic);
            if (onCancel != null) dialog.SetCancel(onCancel, cancelText ?? "Cancel");
            if (show) dialog.Show();
            return dialog;
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            HideLoading();
            loading = Create(title, false, null, null, true);
        }

        public void HideLoading()
        {
            if (loading != null) loading.Hide();
            loading = null;
        }

        /// <summary>
        /// With no Toasted subscriber this stub shows nothing, whereas Acr.UserDialogs draws the
        /// toast itself.
        /// </summary>
        public void Toast(string message, int timeoutSeconds = 3)
        {
            var handler = Toasted;
            if (handler != null) handler(message, timeoutSeconds);
        }

        public void ActionSheet(ActionSheetConfig config)
        {
            ShowActionSheet(config);
        }

        static async void ShowActionSheet(ActionSheetConfig config)
        {
            var cancel = config.Cancel == null ? null : config.Cancel.Text;
            var choice = await Application.Current.MainPage.DisplayActionSheet(null, cancel, null, config.Options.Select(o => o.Text).ToArray());
            var option = config.Options.FirstOrDefault(o => o.Text == choice) ?? (choice == cancel ? config.Cancel : null);
            if (option != null && option.Action != null) option.Action();
        }
    }
}
