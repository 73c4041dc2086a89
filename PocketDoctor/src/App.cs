/*
 * Application entry object: the constructor restores the stored access token into AppGlobal.Token
 * and sets the slide-out main page. OnStart arms or shows the passcode lock, and on Android
 * OnResume decides whether to show the lock again. The lock service is resolved once per App
 * instance through DependencyService, and every lock step is skipped when it resolves to null. On
 * resume, timing is kept in AppGlobal.lastResume together with the first flag, so a resume counts
 * only if it comes more than MIN_RESUME_DIFF_MS after the previous one. The local database is a
 * lazily created static shared by all callers of App.Database.
 */
using Xamarin.Forms;
using Ralnerex.Framework.Helpers;
using Ralnerex.Framework;
using System;
using Refit;
using Ralnerex.Core;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using DaldeTec.Controls.Charts;
using ToastNotifications;
namespace PocketDoctor
{
    public class App : Application
    {
        /// <summary>
        /// Stays false until the first resume that passes the timing check; from then on each such
        /// resume activates the lock.
        /// </summary>
        private bool first = false;
        public DateTime lastResume;
        /// <summary>
        /// Minimum gap in milliseconds between two resumes for the second one to count; resumes
        /// 3000 ms apart are ignored by the timing check.
        /// </summary>
        private const int MIN_RESUME_DIFF_MS = 5000;
        private static FGDatabase database;

        /// <summary>
        /// Resolved when the App is constructed; if no platform registers ILockScreenService this
        /// is null and all lock steps are skipped.
        /// </summary>
        private ILockScreenService lockscreen = DependencyService.Get<ILockScreenService>();
       public App()
        {

			// Any exception while reading the token is swallowed, so the main page is still built
			// and AppGlobal.Token keeps its previous value.
			try
			{
				// The token list may be null or empty; only the first entry is used, prefixed with
				// "Bearer " to form the value later passed to the API calls.
				var tokens = App.Database.GetToken();
				if (tokens != null) {
					if (tokens.Count > 0) {
						AppGlobal.Token = "Bearer "+tokens [0].access_token;
					}
				}
			}
			catch(Exception e)
			{

			}
			// Runs after the token step, so AppGlobal.Token is already set before any page is
			// constructed.
			this.MainPage = GetMainPage();
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();

        }
        protected override void OnStart()
        {
            if (lockscreen != null)
            {

                // Without a stored passcode the service is only enabled; with one, Android shows
                // the lock right away and records the time in the instance field lastResume.
                if (!lockscreen.HasPassCode())
                {
                    lockscreen.Enable();
                }
                else
                {
                    if (Device.OS == TargetPlatform.Android)
                    {
                        lockscreen.Active();
                        lastResume = DateTime.Now;
                    }
                }
            }

            var d = AppGlobal.UA;

        }
        /// <summary>
        /// 进入后台
        /// </summary>
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
         // AppGlobal.IsLockAllow gates the whole resume logic, and only Android is handled; other
         // platforms do nothing here.
         if (AppGlobal.IsLockAllow)
         {
             if (Device.OS == TargetPlatform.Android)
             {

                 // Shows the lock whenever the service reports NeedLock, independent of the timing
                 // check below, so both paths can call Active on one resume.
                 if (lockscreen != null && lockscreen.NeedLock())
                 {
                     lockscreen.Active();
                 }

                 var now = DateTime.Now;
                 // For example, a previous resume at 10:00:00 and this one at 10:00:07 gives 7000
                 // ms, which passes the 5000 ms check.
                 var diff = now - AppGlobal.lastResume;
                 if (diff.TotalMilliseconds > MIN_RESUME_DIFF_MS) //The last time we resumed was over MIN_RESUME_DIFF_MS ago
                 {
                     //Weird hack to know from where we get the resume from the lock screen or from the background
                     if (lockscreen != null && first)
                     {
                         lockscreen.Active();
                     }
                     else
                     {
                         //First resume would be when we arrive to the lock screen, the second one is the actual lock screen
                         first = true;
                     }
                 }
                 // Updated on every Android resume, including ignored ones, so a run of quick
                 // resumes keeps pushing the window forward.
                 AppGlobal.lastResume = now;
             }
         }
       
            
        }

        /// <summary>
        /// Created on first access and then shared by every caller through the static field.
        /// </summary>
        public static FGDatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = new FGDatabase();
                }
                return database;
            }
        }


        /// <summary>
        /// Returns a new MainPage_New on each call.
        /// </summary>
        public static Page GetMainPage()
        {
            return new MainPage_New();
        }
    }
}
