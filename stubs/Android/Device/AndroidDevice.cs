// The stand-in Android device: it starts the app's main launcher activity, runs its lifecycle on a single UI thread
// (Xamarin.Forms' Android platform stand-in, MainLooper), shows the current screen as text and takes the user's
// commands. The device program (Program.cs) drives it from stdin; tests construct it and call the same methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using Toast = Android.Widget.Toast;

namespace PocketDoctor.StandIn
{
    public sealed partial class AndroidDevice : IDisposable
    {
        enum Life { NotStarted, Resumed, Stopped, Finished }

        readonly string server;
        readonly string appAssembly;
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<string> events = new List<string>();
        Type[] appTypes = new Type[0];
        Activity activity;
        Life life;

        /// <summary>How long a command may wait for the app to become idle (pending requests, timers, async work).</summary>
        public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(15);

        /// <summary>The screen as text after the last command.</summary>
        public string Screen { get; private set; } = "";

        /// <param name="server">the hospital server, e.g. http://127.0.0.1:5080 (null: the app's own addresses)</param>
        /// <param name="dataFolder">HOME; the app's data folder is its Documents folder</param>
        /// <param name="appAssembly">the app's assembly name, or the path of its .dll</param>
        public AndroidDevice(string server, string dataFolder, string appAssembly = "PocketDoctor.TDroid")
        {
            this.server = server?.TrimEnd('/');
            this.appAssembly = appAssembly;
            // The app's data folder, Environment.SpecialFolder.Personal, is $HOME/Documents on .NET (and "" while it is missing).
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(dataFolder));
            if (!string.IsNullOrEmpty(this.server))
                HttpClient.DefaultProxy = new WebProxy(this.server);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => MainLooper.Post(() => dialogs.Add(Dialog.Alert(a))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => MainLooper.Post(() => dialogs.Add(Dialog.Sheet(a))));
            AlertDialog.Shown += OnNativeDialog;
            Toast.Shown += OnToast;
            Context.ActivityStarted += OnActivityStarted;
            Forms.ApplicationCreating += PointAppAtServer;
            MainLooper.WaitingForUser = () => dialogs.Count > 0;
            AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                HookUserDialogs(assembly);
        }

        /// <summary>Starts the activity marked MainLauncher in the app's assembly: create, start, resume.</summary>
        public void Start()
        {
            var assembly = appAssembly.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)
                ? Assembly.LoadFrom(Path.GetFullPath(appAssembly))
                : Assembly.Load(new AssemblyName(appAssembly));
            try { appTypes = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { appTypes = e.Types.Where(t => t != null).ToArray(); }
            var main = appTypes.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Run(() =>
            {
                activity = (Activity)Activator.CreateInstance(main);
                activity.PerformCreate(null);
                activity.PerformStart();
                activity.PerformResume();
                life = Life.Resumed;
            });
        }

        /// <summary>Runs one command line (see README) and returns the screen.</summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return Screen;
            string Arg(int i) => parts.Length > i ? parts[i] : "";
            string Rest(int i) => line.Trim().Split(new[] { ' ' }, i + 1, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(i) ?? "";
            switch (parts[0].ToLowerInvariant())
            {
                case "tap": Tap(int.Parse(Arg(1))); break;
                case "type": Type(int.Parse(Arg(1)), Arg(2)); break;
                case "enter": Enter(int.Parse(Arg(1))); break;
                case "pick": Pick(int.Parse(Arg(1)), int.Parse(Arg(2))); break;
                case "scroll": Scroll(int.Parse(Arg(1))); break;
                case "refresh": Refresh(int.Parse(Arg(1))); break;
                case "toolbar": Toolbar(int.Parse(Arg(1))); break;
                case "back": Back(); break;
                case "answer": Answer(Rest(1)); break;
                case "menu": Menu(); break;
                case "sleep": Sleep(); break;
                case "resume": Resume(); break;
                case "push": Push(Rest(1)); break;
                case "screen": Run(() => { }); break;
                case "quit": Quit(); break;
                default: throw new ArgumentException("unknown command: " + parts[0]);
            }
            return Screen;
        }

        /// <summary>Taps element N: a button, switch, check box, tab, list row, or the nearest view with a tap gesture.</summary>
        public void Tap(int n) { Run(() => TapTarget(Target(n))); }

        /// <summary>Types text into element N (entry, editor, search bar; a date or time for the pickers): TextChanged fires.</summary>
        public void Type(int n, string text)
        {
            Run(() =>
            {
                switch (Target(n))
                {
                    case InputView input: input.Text = text; break;
                    case DatePicker date: date.Date = DateTime.Parse(text); break;
                    case TimePicker time: time.Time = TimeSpan.Parse(text); break;
                    case var other: throw new ArgumentException("element " + n + " takes no text: " + other);
                }
            });
        }

        /// <summary>Presses the enter key in element N: Completed (entry, editor) or the search button (search bar).</summary>
        public void Enter(int n)
        {
            Run(() =>
            {
                switch (Target(n))
                {
                    case Entry entry: entry.SendCompleted(); break;
                    case Editor editor: editor.SendCompleted(); break;
                    case SearchBar search: search.OnSearchButtonPressed(); break;
                    case var other: throw new ArgumentException("element " + n + " has no enter key: " + other);
                }
            });
        }

        /// <summary>Picks entry INDEX of picker N (or taps row INDEX of list N).</summary>
        public void Pick(int n, int index)
        {
            Run(() =>
            {
                switch (Target(n))
                {
                    case Picker picker: picker.SelectedIndex = index; break;
                    case ListView list: TapTarget(Rows(list).ElementAt(index)); break;
                    case var other: throw new ArgumentException("element " + n + " is no picker: " + other);
                }
            });
        }

        /// <summary>Scrolls list N to its end: every row appears (ItemAppearing), as when the user scrolls down.</summary>
        public void Scroll(int n) { Run(() => ShowRows((ListView)Target(n), int.MaxValue)); }

        /// <summary>Pulls list N down to refresh it.</summary>
        public void Refresh(int n) { Run(() => ((ListView)Target(n)).BeginRefresh()); }

        /// <summary>Taps toolbar item N (numbered from 1 as shown: T1, T2, ...).</summary>
        public void Toolbar(int n)
        {
            Run(() =>
            {
                var item = toolbar.ElementAtOrDefault(n - 1) ?? throw new ArgumentException("no toolbar item T" + n);
                if (item.IsEnabled)
                    ((IMenuItemController)item).Activate();
            });
        }

        /// <summary>The back key: closes the open dialog, else the activity handles it (Forms pops a page; else the app closes).</summary>
        public void Back()
        {
            Run(() =>
            {
                if (dialogs.Count > 0)
                    Close(dialogs[dialogs.Count - 1], -1);
                else if (life == Life.Resumed)
                    activity.OnBackPressed();
            });
        }

        /// <summary>Answers the open dialog (the last shown) with the button of that text, else of that index.</summary>
        public void Answer(string button)
        {
            Run(() =>
            {
                var dialog = dialogs.LastOrDefault() ?? throw new ArgumentException("no open dialog");
                int index = dialog.Buttons.IndexOf(button);
                if (index < 0 && !int.TryParse(button, out index))
                    throw new ArgumentException("no button " + button);
                Close(dialog, index);
            });
        }

        /// <summary>Opens the slide-out menu (the flyout / master page).</summary>
        public void Menu()
        {
            Run(() =>
            {
                var flyout = PageChain(TopRoot()).OfType<FlyoutPage>().FirstOrDefault() ?? throw new ArgumentException("no slide-out menu");
                flyout.IsPresented = true;
            });
        }

        /// <summary>The app goes to the background: pause, stop.</summary>
        public void Sleep()
        {
            Run(() =>
            {
                if (life != Life.Resumed)
                    return;
                activity.PerformPause();
                activity.PerformStop();
                life = Life.Stopped;
            });
        }

        /// <summary>The app comes back: (restart,) start, resume.</summary>
        public void Resume()
        {
            Run(() =>
            {
                if (life != Life.Stopped)
                    return;
                activity.PerformStart();
                activity.PerformResume();
                life = Life.Resumed;
            });
        }

        /// <summary>
        /// Delivers a push message to the app's broadcast receivers: "[ACTION] {extras}". ACTION and the extras' keys are
        /// JPushInterface member names (e.g. ActionMessageReceived, ExtraExtra) or literal strings; the action defaults
        /// to ActionNotificationReceived.
        /// </summary>
        public void Push(string message)
        {
            message = (message ?? "").Trim();
            int brace = message.IndexOf('{');
            var action = (brace < 0 ? message : message.Substring(0, brace)).Trim();
            var extras = brace < 0 ? "{}" : message.Substring(brace);
            // The receiver compiles JPushInterface's constants in, so the binding may not be loaded yet: load it by name.
            var jpush = System.Type.GetType("CN.Jpush.Android.Api.JPushInterface, JPush.Android") ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("CN.Jpush.Android.Api.JPushInterface")).FirstOrDefault(t => t != null);
            string Name(string key) => (jpush?.GetField(key)?.GetValue(null) ?? jpush?.GetProperty(key)?.GetValue(null)) as string ?? key;
            var intent = new Intent(Name(action == "" ? "ActionNotificationReceived" : action));
            foreach (var extra in JsonDocument.Parse(extras).RootElement.EnumerateObject())
            {
                var v = extra.Value;
                if (v.ValueKind == JsonValueKind.Number)
                    intent.PutExtra(Name(extra.Name), v.GetInt32());
                else if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                    intent.PutExtra(Name(extra.Name), v.GetBoolean());
                else
                    intent.PutExtra(Name(extra.Name), v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText());
            }
            var receivers = appTypes.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            Run(() =>
            {
                foreach (var receiver in receivers)
                    ((BroadcastReceiver)Activator.CreateInstance(receiver)).OnReceive(Android.App.Application.Context, intent);
            });
        }

        /// <summary>Closes the app: pause, stop, destroy.</summary>
        public void Quit()
        {
            if (life == Life.Resumed || life == Life.Stopped)
                Run(CloseActivity);
        }

        public void Dispose()
        {
            Quit();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            AlertDialog.Shown -= OnNativeDialog;
            Toast.Shown -= OnToast;
            Context.ActivityStarted -= OnActivityStarted;
            Forms.ApplicationCreating -= PointAppAtServer;
            AppDomain.CurrentDomain.AssemblyLoad -= OnAssemblyLoad;
            userDialogs?.GetEvent("Toasted")?.RemoveEventHandler(null, dialogToast);
            web?.Dispose();
        }

        void CloseActivity()
        {
            if (life == Life.Resumed)
            {
                activity.PerformPause();
                activity.PerformStop();
            }
            activity.PerformDestroy();
            life = Life.Finished;
        }

        // Runs an action on the UI thread and lets the app settle: pump until idle, then let pages appear and list rows
        // and web pages show (which may start more work), until nothing changes; then the screen is drawn.
        void Run(Action action)
        {
            lock (events)
                events.Clear();
            Pump(action);
            for (int pass = 0; pass < 20; pass++)
            {
                bool changed = false;
                Pump(() =>
                {
                    if (life == Life.Resumed && activity.IsFinishing)
                        CloseActivity();
                    changed = life == Life.Resumed && Layout();
                });
                if (!changed)
                    break;
            }
            Pump(() => Screen = Render());
        }

        void Pump(Action action)
        {
            MainLooper.Post(action);
            if (!MainLooper.RunUntilIdle(IdleTimeout))
                lock (events)
                    events.Add("(still busy after " + IdleTimeout.TotalSeconds + " s)");
        }

        void PointAppAtServer()
        {
            if (string.IsNullOrEmpty(server))
                return;
            // PocketDoctor.AppGlobal (005), when the app being created is PocketDoctor's.
            var appGlobal = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "PocketDoctor")?.GetType("PocketDoctor.AppGlobal");
            appGlobal?.GetField("Host").SetValue(null, server);
            appGlobal?.GetField("VisitHost").SetValue(null, server);
        }

        // The Acr.UserDialogs stand-in publishes its loading dialogs (static Showing) and toasts (static event Toasted);
        // the device finds them by name, so that it does not depend on that stand-in.
        Type userDialogs;
        Action<string, int> dialogToast;

        void OnAssemblyLoad(object sender, AssemblyLoadEventArgs e) { HookUserDialogs(e.LoadedAssembly); }

        void HookUserDialogs(Assembly assembly)
        {
            var type = userDialogs == null && !assembly.IsDynamic ? assembly.GetType("Acr.UserDialogs.UserDialogs") : null;
            if (type == null)
                return;
            userDialogs = type;
            dialogToast = (message, seconds) => { lock (events) events.Add("toast: " + message); };
            type.GetEvent("Toasted")?.AddEventHandler(null, dialogToast);
        }

        void OnToast(Toast toast)
        {
            lock (events)
                events.Add("toast: " + toast.Text);
        }

        void OnActivityStarted(Context context, Intent intent)
        {
            var extras = string.Join(", ", intent.Extras.KeySet().Select(k => k + "=" + intent.Extras.GetString(k)));
            lock (events)
                events.Add("started: " + intent + (extras == "" ? "" : " {" + extras + "}"));
        }

        void OnNativeDialog(AlertDialog dialog)
        {
            MainLooper.Post(() => dialogs.Add(new Dialog(dialog.Title, dialog.Message, new List<string>(), i => dialog.Dismiss())));
        }

        void Close(Dialog dialog, int index)
        {
            dialogs.Remove(dialog);
            dialog.Answer(index);
        }

        // An open alert, action sheet or native dialog; Answer gets the button's index, -1 for back (cancel).
        class Dialog
        {
            public readonly string Title, Message;
            public readonly List<string> Buttons;
            public readonly Action<int> Answer;

            public Dialog(string title, string message, List<string> buttons, Action<int> answer)
            {
                Title = title;
                Message = message;
                Buttons = buttons;
                Answer = answer;
            }

            public static Dialog Alert(AlertArguments a)
            {
                var buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList();
                return new Dialog(a.Title, a.Message, buttons, i => a.SetResult(i >= 0 && buttons[i] == a.Accept));
            }

            public static Dialog Sheet(ActionSheetArguments a)
            {
                var buttons = new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }).Where(b => b != null).ToList();
                return new Dialog(a.Title, null, buttons, i => a.SetResult(i >= 0 ? buttons[i] : a.Cancel));
            }
        }
    }
}
