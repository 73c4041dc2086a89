using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PocketDoctor.StandIn;
using System.Reflection;
using Xamarin.Controls.LockScreen.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PocketDoctor.Tests.Jobs
{
    /// <summary>
    /// The program as a user runs it: the stand-in hospital server and the stand-in device in this process, the device
    /// starting MainActivity with a fresh data folder. Elements are addressed by the text the screen shows.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public HospitalServer.Server Server { get; }
        public AndroidDevice Device { get; }
        public string DataFolder { get; }

        public AppSession(HospitalServer.Server server = null, string dataFolder = null)
        {
            Server = server ?? HospitalServer.Server.Start(0, null, TextWriter.Null);
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "pd-device-" + Guid.NewGuid().ToString("N"));
            NewProcess();
            Device = new AndroidDevice(Server.BaseAddress, DataFolder);
            Device.Start();
            // A fresh install opens the passcode set-up at the first start (App.OnStart): the user leaves it with back.
            if (Locker.Current?.Mode == LockScreenMode.SetPasscode)
                Device.Back();
        }

        /// <summary>A session that has logged in on the login page the app opens at its first start.</summary>
        public static AppSession LoggedIn(string user = "zhangsan", string password = "Test@1234")
        {
            var s = new AppSession();
            s.Type("用户名", user);
            s.Type("密码", password);
            s.Tap("登录");
            return s;
        }

        /// <summary>Logged in, the dashboard's modules set up once (更多 fills the displayed modules from the server).</summary>
        public static AppSession Home()
        {
            var s = LoggedIn();
            s.Tap("更多");
            s.Do("back");
            return s;
        }

        /// <summary>The page on top of the main page's navigation.</summary>
        public static Xamarin.Forms.Page Top()
        {
            return ((Xamarin.Forms.FlyoutPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.NavigationStack.Last();
        }

        public string Screen { get { return Device.Screen; } }

        /// <summary>The number of the k-th (from 0) screen element whose line contains the text.</summary>
        public int Find(string text, int k = 0)
        {
            foreach (var line in Screen.Split('\n'))
            {
                var m = Regex.Match(line, @"^\s*\[(\d+)\] (.*)$");
                if (m.Success && m.Groups[2].Value.Contains(text) && k-- == 0)
                    return int.Parse(m.Groups[1].Value);
            }
            throw new InvalidOperationException("no element shows \"" + text + "\" on\n" + Screen);
        }

        public string Do(string command) { return Device.Execute(command); }
        public string Tap(string text) { return Do("tap " + Find(text)); }
        public string Type(string text, string value) { return Do("type " + Find(text) + " " + value); }

        // A device start is a new process: the app's process-wide database and sign-in go (the data folder keeps the
        // files), and the database is the app's own again (database tests register theirs).
        static void NewProcess()
        {
            Xamarin.Forms.DependencyService.RegisterSingleton<Ralnerex.Core.ISQLite>(new PocketDoctor.TDroid.SQLite_Android());
            var database = typeof(PocketDoctor.App).GetField("database", BindingFlags.NonPublic | BindingFlags.Static);
            if (database.GetValue(null) == null)
                return; // no app ran in this process since the last reset (AppGlobal may not even be initialized)
            database.SetValue(null, null);
            PocketDoctor.AppGlobal.Token = PocketDoctor.AppGlobal.CurrentUser = PocketDoctor.AppGlobal.CurrentUserNo = "";
            PocketDoctor.AppGlobal.LoginStatus = true;
            PocketDoctor.AppGlobal.IsExist = false;
            PocketDoctor.AppGlobal.list_spe = new System.Collections.Generic.List<Ralnerex.Framework.dbContactsSpecies>();
            PocketDoctor.AppGlobal.list_sup = new System.Collections.Generic.List<Ralnerex.Framework.dbContactsSup>();
            PocketDoctor.AppGlobal.list_supinfo = new System.Collections.Generic.List<Ralnerex.Framework.dbContactsSupInfo>();
            PocketDoctor.AppGlobal.list_commonctact = new System.Collections.Generic.List<Ralnerex.Framework.dbCommonContact>();
        }

        public void Dispose()
        {
            Device.Dispose();
            NewProcess();
            Server.Dispose();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
