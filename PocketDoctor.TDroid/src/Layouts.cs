/*
 * Maps each Resource.Layout id to a factory that builds its view tree in code. The tree is a plain
 * ViewGroup holding the listed child views in order, each tagged with a Resource.Id value so
 * lookups by id find it. ModuleInitializer makes the runtime call Register once when this
 * assembly's module loads, before other code in the module runs, so the factories are in place
 * before any layout is inflated.
 */
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// The layouts (res/layout in an Android build): each builds its view tree, registered with the inflater
    /// when the assembly loads.
    /// </summary>
    static class Layouts
    {
#pragma warning disable CA2255
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            LayoutInflater.Register(Resource.Layout.activity_pushnotification, c => Group(c,
                new TextView(c) { Id = Resource.Id.text_view1 },
                new WebView(c) { Id = Resource.Id.webview }));
            // cell_menu and cell_tool both reuse the ImageIcon and Text ids, which is fine because
            // an id only needs to be unique within one tree.
            LayoutInflater.Register(Resource.Layout.cell_menu, c => Group(c,
                new ImageView(c) { Id = Resource.Id.ImageIcon },
                new TextView(c) { Id = Resource.Id.Text },
                new ImageView(c) { Id = Resource.Id.ImageRight }));
            LayoutInflater.Register(Resource.Layout.cell_tool, c => Group(c,
                new ImageView(c) { Id = Resource.Id.ImageIcon },
                new TextView(c) { Id = Resource.Id.Text },
                new TextView(c) { Id = Resource.Id.ColorTextView }));
        }

        static View Group(Context context, params View[] children)
        {
            var group = new ViewGroup(context);
            foreach (var child in children)
                group.AddView(child);
            return group;
        }
    }
}
