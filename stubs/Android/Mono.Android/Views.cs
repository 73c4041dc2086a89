// Stand-in for Android's views, widgets, web view, resources and log (Android.Views, .Widget, .Webkit,
// .Content.Res, .Util), written from the members that 006 calls. Views form a plain tree that the device program
// reads; toasts are raised as an event that the device shows; layouts are built by the app's registered builders.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    /// <summary>A fixed phone screen: 1080 x 1920 pixels at 3x density.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }

        static int Write(string level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            // Writes to the process's standard error in this stub rather than to the Android log
            // buffer that logcat reads.
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public Android.Content.Res.Resources Resources { get { return Context.Resources; } }
        public int Id { get; set; }
        public virtual void Draw(Canvas canvas) { }

        public View FindViewById(int id) { return FindViewTraversal(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }
        protected virtual View FindViewTraversal(int id) { return Id == id ? this : null; }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public int ChildCount { get { return children.Count; } }
        /// <summary>
        /// Throws for an index outside 0 to ChildCount - 1 in this stub. Android's getChildAt
        /// returns null there.
        /// </summary>
        public View GetChildAt(int index) { return children[index]; }
        /// <summary>
        /// Adds the child even if it already sits in another group in this stub. Android throws
        /// when the child already has a parent.
        /// </summary>
        public void AddView(View child) { children.Add(child); }

        protected override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in children)
            {
                var found = child.FindViewById(id);
                if (found != null) return found;
            }
            return null;
        }
    }

    /// <summary>Builds the view tree of a layout resource. The app registers a builder per layout id (its res/layout files).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<int, Func<Context, View>> layouts = new Dictionary<int, Func<Context, View>>();
        public static void Register(int layoutResId, Func<Context, View> build) { layouts[layoutResId] = build; }

        readonly Context context;
        public LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root)
        {
            // An unregistered id throws KeyNotFoundException in this stub, where Android throws
            // Resources.NotFoundException. With a non-null root, this returns the inflated view,
            // while Android returns the root.
            var view = layouts[resource](context);
            root?.AddView(view);
            return view;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public Drawable Drawable { get; private set; }
        public void SetImageBitmap(Bitmap bm) { Drawable = bm == null ? null : new BitmapDrawable(bm); }
    }

    public interface IListAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>A tap on a row: the device program calls this.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
        /// <summary>
        /// Setting the adapter builds no rows in this stub, and GetView is never called. On
        /// Android, a ListView asks its adapter for the visible rows.
        /// </summary>
        public IListAdapter Adapter { get; set; }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        /// <summary>Raised by Show: the device program displays the toast.</summary>
        public static event Action<Toast> Shown;

        Toast(string text, ToastLength duration) { Text = text; Duration = duration; }
        public string Text { get; }
        public ToastLength Duration { get; }
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text, duration); }
        public void Show() { Shown?.Invoke(this); }
    }
}

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        /// <summary>The user agent of the system web view (an Android 7 emulator's).</summary>
        public static string GetDefaultUserAgent(Context context)
        {
            return "Mozilla/5.0 (Linux; Android 7.0; Android SDK built for x86 Build/NYC; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/51.0.2704.90 Mobile Safari/537.36";
        }
    }

    /// <summary>Loads nothing by itself: the device program shows its address.</summary>
    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public string Url { get; private set; }
        public void SetWebViewClient(WebViewClient client) { WebViewClient = client; }
        public void LoadUrl(string url) { Url = url; }
    }
}
