/*
 * Holds a bindable sequence of MenusTool items and a selection event on a Forms View; whatever
 * handles a tap calls NotifyItemSelected, which passes the chosen item on to ItemSelected
 * subscribers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using PocketDoctor.Extensions;
using Refit;

namespace PocketDoctor.Controls
{
    public class ListViewNativeMenu : View
    {
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create("Items",
                                    typeof(System.Collections.Generic.IEnumerable<MenusTool>),
                                    typeof(MenusTool),
                                    new List<MenusTool>());

        public System.Collections.Generic.IEnumerable<MenusTool> Items
        {
            // Returns the empty List default until a value is set, so callers get null only if
            // null was assigned.
            get { return (System.Collections.Generic.IEnumerable<MenusTool>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public void NotifyItemSelected(object item)
        {
            // With no subscribers the call does nothing; the item, null included, is passed
            // unchanged as SelectedItem.
            if (ItemSelected != null)
                ItemSelected(this, new SelectedItemChangedEventArgs(item));
        }
    }
}
