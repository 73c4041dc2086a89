// Stand-in for Xamarin.Forms' Android FormsApplicationActivity: it holds the loaded Application, tells it about the
// activity's lifecycle the way Xamarin.Forms' Android activity does (start on the first start, sleep when stopped
// after a pause, resume when restarted after a stop) and sends the back key to the Forms pages first.
using System;
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        enum State { Uninitialized, OnCreate, OnStart, OnResume, OnPause, OnStop, OnRestart, OnDestroy }

        Application application;
        State previousState, currentState;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetState(State.OnCreate);
        }

        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            this.application = application;
            Application.SetCurrentApplication(application);
            application.NavigationProxy.Inner = new PlatformNavigation();
        }

        protected override void OnStart()
        {
            // Android calls onRestart before onStart when a stopped activity comes back; the stand-in Activity has no
            // OnRestart, so a start after a stop is the restart.
            if (currentState == State.OnStop)
                SetState(State.OnRestart);
            base.OnStart();
            SetState(State.OnStart);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetState(State.OnResume);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SetState(State.OnPause);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SetState(State.OnStop);
        }

        protected override void OnDestroy()
        {
            SetState(State.OnDestroy);
            base.OnDestroy();
        }

        // The top page (the last modal page, else the main page) handles back first: a navigation page pops, a
        // modal page closes; when no page handles it the activity does (and finishes).
        public override void OnBackPressed()
        {
            var modals = application?.NavigationProxy.ModalStack;
            var root = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : application?.MainPage;
            if (root != null && root.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }

        void SetState(State state)
        {
            previousState = currentState;
            currentState = state;
            if (application == null)
                return;
            if (previousState == State.OnCreate && currentState == State.OnStart)
                application.SendStart();
            else if (previousState == State.OnStop && currentState == State.OnRestart)
                application.SendResume();
            else if (previousState == State.OnPause && currentState == State.OnStop)
                application.SendSleep();
        }
    }
}
