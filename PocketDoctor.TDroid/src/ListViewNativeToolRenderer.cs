/*
 * Renders a ListViewNativeTool as a native Android ListView backed by ListViewNativeToolAdapter.
 * The adapter is rebuilt whenever Items changes, and item clicks are reported to the element
 * through NotifyItemSelected.
 */
using Android.Widget;
using PocketDoctor.Controls;
using System.Linq;
using Android.Util;

using View = Android.Views.View;
using Android.Views;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.App;
using SettingsTools;

namespace PocketDoctor.TDroid
{
    public class ListViewNativeToolRenderer : ViewRenderer<ListViewNativeTool, Android.Widget.ListView>
    {
        public ListViewNativeToolRenderer()
        {
        }
		protected override void OnElementChanged (ElementChangedEventArgs<ListViewNativeTool> e)
		{
			base.OnElementChanged (e);

			// The native ListView is created only once; later element changes reuse it and only
			// swap the adapter and click handler.
			if (Control == null) {
				SetNativeControl (new Android.Widget.ListView (Forms.Context));
			}
			if (e.OldElement != null) {
				Control.ItemClick -= clicked;
			}
			if (e.NewElement != null) {
				// Forms.Context must be an Activity here, because the adapter inflates rows with
				// its LayoutInflater.
				Control.Adapter = new ListViewNativeToolAdapter (Forms.Context as Android.App.Activity, e.NewElement);
				Control.ItemClick += clicked;
			}
		}
        private void clicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Items is enumerated again on every click and then indexed by the clicked position.
            Element.NotifyItemSelected(Element.Items.ToList()[e.Position]);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == PocketDoctor.Controls.ListViewNativeTool.ItemsProperty.PropertyName)
            {
                Control.Adapter = new ListViewNativeToolAdapter(Forms.Context as Android.App.Activity, Element);
            }

        }
    }
}
