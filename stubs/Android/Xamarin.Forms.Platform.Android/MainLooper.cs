// Stand-in for Android's main looper (the UI thread's message queue) that Xamarin.Forms' Android platform posts to:
// actions, timers and await continuations run in order on the thread that pumps it (the device program's UI thread).
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public static class MainLooper
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly LooperContext context = new LooperContext();
        static readonly HttpRequests requests = new HttpRequests();
        static Thread thread;
        static int operations;
        static long lastRan;
        static readonly ManualResetEventSlim loopFree = new ManualResetEventSlim(true);
        // How long the loop waits for an await continuation after an HTTP request ended (the response is read and
        // deserialized on the thread pool before the app's code resumes here).
        static readonly TimeSpan resumeWindow = TimeSpan.FromSeconds(1);

        class Timer { public DateTime Due; public TimeSpan Interval; public Func<bool> Callback; }

        /// <summary>True while a dialog waits for the user: async work that awaits it then does not keep the loop busy.</summary>
        public static Func<bool> WaitingForUser = () => false;

        public static bool IsMainThread { get { return Thread.CurrentThread == thread; } }

        public static void Post(Action action)
        {
            lock (gate) { queue.Enqueue(action); Monitor.PulseAll(gate); }
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate) { timers.Add(new Timer { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback }); Monitor.PulseAll(gate); }
        }

        /// <summary>
        /// Runs posted actions and due timers on the calling thread until nothing is queued, no async void method
        /// started on this loop is still running (unless it waits for a dialog), no HTTP request is in flight, and
        /// nothing more arrives for a short while. Returns false when the timeout ran out first.
        /// </summary>
        public static bool RunUntilIdle(TimeSpan timeout)
        {
            var previousContext = SynchronizationContext.Current;
            var previousThread = thread;
            thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var deadline = DateTime.UtcNow + timeout;
                while (true)
                {
                    var action = Next();
                    if (action != null)
                    {
                        loopFree.Reset();
                        try { action(); } finally { loopFree.Set(); }
                        Volatile.Write(ref lastRan, DateTime.UtcNow.Ticks);
                        continue;
                    }
                    lock (gate)
                    {
                        if (queue.Count > 0 || AnyTimerDue())
                            continue;
                        bool busy = requests.InFlight > 0 || (Volatile.Read(ref operations) > 0 && !WaitingForUser());
                        var now = DateTime.UtcNow;
                        if (busy && now >= deadline)
                            return false;
                        // A request ended after the loop last ran something: its caller has yet to resume here.
                        long lastStop = requests.LastStop;
                        var resumeBy = new DateTime(lastStop, DateTimeKind.Utc) + resumeWindow;
                        bool resuming = lastStop > Volatile.Read(ref lastRan) && now < resumeBy;
                        var wait = busy ? deadline - now : resuming ? resumeBy - now : TimeSpan.FromMilliseconds(30);
                        foreach (var t in timers)
                            if (t.Due - now < wait)
                                wait = t.Due > now ? t.Due - now : TimeSpan.Zero; // due since AnyTimerDue looked
                        if (!Monitor.Wait(gate, wait) && !busy && !resuming && queue.Count == 0 && !AnyTimerDue())
                            return true;
                    }
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previousContext);
                thread = previousThread;
            }
        }

        static bool AnyTimerDue()
        {
            var now = DateTime.UtcNow;
            foreach (var t in timers)
                if (t.Due <= now)
                    return true;
            return false;
        }

        static Action Next()
        {
            lock (gate)
            {
                if (queue.Count > 0)
                    return queue.Dequeue();
                var now = DateTime.UtcNow;
                var timer = timers.Find(t => t.Due <= now);
                if (timer == null)
                    return null;
                timers.Remove(timer);
                return () =>
                {
                    if (timer.Callback())
                        lock (gate) { timer.Due = DateTime.UtcNow + timer.Interval; timers.Add(timer); }
                };
            }
        }

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { MainLooper.Post(() => d(state)); }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    MainLooper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            // Called by every async void method (event handlers, OnAppearing overrides) started on the loop.
            public override void OperationStarted() { Interlocked.Increment(ref operations); }
            public override void OperationCompleted() { Interlocked.Decrement(ref operations); lock (gate) Monitor.PulseAll(gate); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        // Counts HttpClient requests in flight from the runtime's own System.Net.Http events.
        class HttpRequests : EventListener
        {
            int inFlight;
            long lastStop;
            public int InFlight { get { return Volatile.Read(ref inFlight); } }
            public long LastStop { get { return Volatile.Read(ref lastStop); } }

            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Http")
                    EnableEvents(source, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName == "RequestStart")
                    Interlocked.Increment(ref inFlight);
                else if (e.EventName == "ResponseHeadersStop" && !IsMainThread)
                    // As over a phone's network, an answer arrives after the loop's current message (e.g. the page
                    // constructor that sent the request) has run; waits at most a moment for a loop blocked on it.
                    loopFree.Wait(TimeSpan.FromMilliseconds(200));
                else if (e.EventName == "RequestStop")
                {
                    Volatile.Write(ref lastStop, DateTime.UtcNow.Ticks);
                    Interlocked.Decrement(ref inFlight);
                    lock (gate) Monitor.PulseAll(gate);
                }
            }
        }
    }
}
