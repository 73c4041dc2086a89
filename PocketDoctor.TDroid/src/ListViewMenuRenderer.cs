/*
 * Renders a ListViewNativeMenu as a native Android ListView. The renderer builds a
 * ListViewNativeMenuAdapter from the element's Items and installs a new adapter whenever Items
 * changes. Native item clicks are turned back into NotifyItemSelected calls on the element.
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

namespace PocketDoctor.TDroid
{
	public class ListViewMenuRenderer : ViewRenderer<ListViewNativeMenu, Android.Widget.ListView>
	{
		public ListViewMenuRenderer ()
		{
		}

		protected override void OnElementChanged (ElementChangedEventArgs<ListViewNativeMenu> e)
		{
			base.OnElementChanged (e);

			if (Control == null) {
				SetNativeControl (new Android.Widget.ListView (Forms.Context));
			}
			// Detaching from the old element before attaching to the new one keeps exactly one
			// click subscription when the element is replaced.
			if (e.OldElement != null) {
				Control.ItemClick -= clicked;
			}
			if (e.NewElement != null) {
				Control.Adapter = new ListViewNativeMenuAdapter (Forms.Context as Android.App.Activity, e.NewElement);
				Control.ItemClick += clicked;
			}
		}

        private void clicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Positions line up because the adapter was built from the same Items sequence, and a
            // new adapter is installed whenever Items changes.
            Element.NotifyItemSelected(Element.Items.ToList()[e.Position]);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == PocketDoctor.Controls.ListViewNativeMenu.ItemsProperty.PropertyName)
            {
                Control.Adapter = new ListViewNativeMenuAdapter(Forms.Context as Android.App.Activity, Element);
            }

        }
	}
}
