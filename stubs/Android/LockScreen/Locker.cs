// Stand-in for the Android lock screen library (Xamarin.Controls.LockScreen.Android), written from the members that
// 006's LockScreen.cs calls. Enable asks for a new passcode twice and stores it through the validator; Activate
// locks the app until the validator accepts a passcode. The open screen is Locker.Current: the device program
// shows its prompt and passes what the user types to Submit.
using System;
using Android.Content;
using Android.Views;

namespace LockScreen
{
    /// <summary>The library's root namespace (006 imports it).</summary>
    static class Anchor { }
}

namespace Xamarin.Controls.LockScreen.Android
{
    public interface IPasscodeValidator
    {
        bool HasPasscode();
        void SetPasscode(string passcode);
        void RemovePasscode();
        bool ValidatePasscode(string passcode);
    }

    public class DefaultMessages
    {
        public string EnterPasscode { get; set; } = "Enter passcode";
        public string ConfirmPasscode { get; set; } = "Confirm passcode";
        public string TryAgain { get; set; } = "Try again";
    }

    public class DefaultSettings
    {
        public virtual void InitSettings(Context context) { }
        public bool AutoSubmit { get; set; }
        public DefaultMessages Messages { get; set; } = new DefaultMessages();
        public IPasscodeValidator PasscodeValidator { get; set; }
        public View BackgroundView { get; set; }
    }

    public enum LockScreenMode { SetPasscode, Unlock }

    /// <summary>A lock screen on show: its mode, its current prompt and its settings.</summary>
    public class LockScreenSession
    {
        string firstEntry;
        internal LockScreenSession(LockScreenMode mode, DefaultSettings settings)
        {
            Mode = mode;
            Settings = settings;
            Prompt = settings.Messages.EnterPasscode;
        }

        public LockScreenMode Mode { get; }
        public DefaultSettings Settings { get; }
        public string Prompt { get; private set; }

        /// <summary>The user typed a passcode. True when the screen closes (passcode set, or app unlocked).</summary>
        public bool Submit(string passcode)
        {
            if (Mode == LockScreenMode.Unlock)
            {
                if (Settings.PasscodeValidator.ValidatePasscode(passcode)) return Locker.Close(this);
                return Locker.Reprompt(this, Settings.Messages.TryAgain);
            }
            if (firstEntry == null)
            {
                firstEntry = passcode;
                return Locker.Reprompt(this, Settings.Messages.ConfirmPasscode);
            }
            if (firstEntry == passcode)
            {
                Settings.PasscodeValidator.SetPasscode(passcode);
                return Locker.Close(this);
            }
            firstEntry = null;
            return Locker.Reprompt(this, Settings.Messages.TryAgain);
        }

        /// <summary>Back: leaves the passcode set-up without a passcode; a locked app stays locked.</summary>
        public void Cancel()
        {
            if (Mode == LockScreenMode.SetPasscode) Locker.Close(this);
        }

        internal void SetPrompt(string prompt) { Prompt = prompt; }
    }

    /// <summary>The lock screen on show (null when none) and its changes, for the device program.</summary>
    public static class Locker
    {
        public static LockScreenSession Current { get; private set; }
        /// <summary>Raised when a lock screen opens, changes its prompt or closes (then Current is null).</summary>
        public static event Action<LockScreenSession> Changed;

        internal static void Open(LockScreenSession session)
        {
            Current = session;
            Changed?.Invoke(session);
        }

        internal static bool Reprompt(LockScreenSession session, string prompt)
        {
            session.SetPrompt(prompt);
            Changed?.Invoke(session);
            return false;
        }

        /// <summary>The app's process ends (the device quits): its lock screen goes with it.</summary>
        public static void Dismiss()
        {
            if (Current != null) Close(Current);
        }

        internal static bool Close(LockScreenSession session)
        {
            if (Current == session) Current = null;
            Changed?.Invoke(null);
            return true;
        }
    }

    public static class Locker<TSettings> where TSettings : DefaultSettings, new()
    {
        /// <summary>Opens the passcode set-up: the passcode is asked for twice, then stored by the validator.</summary>
        public static void Enable(Context context) { Locker.Open(new LockScreenSession(LockScreenMode.SetPasscode, Load(context))); }

        /// <summary>Locks the app, when a passcode is set, until the validator accepts it; an open lock stays as it is.</summary>
        public static void Activate(Context context)
        {
            if (Locker.Current?.Mode == LockScreenMode.Unlock) return;
            var settings = Load(context);
            if (settings.PasscodeValidator.HasPasscode())
                Locker.Open(new LockScreenSession(LockScreenMode.Unlock, settings));
        }

        static TSettings Load(Context context)
        {
            var settings = new TSettings();
            settings.InitSettings(context);
            return settings;
        }
    }
}
