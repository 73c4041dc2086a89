/*
 * Binds menu entries to rows built from the cell_menu layout for the menu renderer. The element's
 * Items are copied into a list once, at construction. GetView fills each row's title, then loads
 * the left icon and the right jump image asynchronously and applies them through the
 * synchronization context captured when GetView runs. Before a row's image is replaced, the bitmap
 * of the drawable it currently shows is disposed.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;
using PocketDoctor.Controls;
using MenuTools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;

namespace PocketDoctor.TDroid
{
    public class ListViewNativeMenuAdapter : BaseAdapter<MenusTool>
    {
        /// <summary>
        /// Snapshot of the items: later changes to the element's sequence are not seen unless Items
        /// is assigned or a new adapter is built.
        /// </summary>
        IList<MenusTool> tableItems = new List<MenusTool>();
        readonly Android.App.Activity context;
        public IEnumerable<MenusTool> Items
        {
            set { tableItems = value.ToList(); }
        }

        public ListViewNativeMenuAdapter(Android.App.Activity context, PocketDoctor.Controls.ListViewNativeMenu view) : base()
        {
            this.context = context;
            tableItems = view.Items.ToList();
        }

        #region implemented abstract members of BaseAdapter

        public override MenusTool this[int position]
        {
            get { return tableItems[position]; }
        }

        /// <summary>
        /// The id is the position itself, so ids shift when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return tableItems.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var tableItem = tableItems[position];
            // convertView is a recycled row from an earlier binding, and a new row is inflated
            // only when none is offered.
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.cell_menu, null);
            }
            view.FindViewById<TextView>(Resource.Id.Text).Text = tableItem.MenuTitle;

            // A recycled row still shows the previous item's image, so that bitmap is disposed
            // before the new one is loaded.
            if (view.FindViewById<ImageView>(Resource.Id.ImageIcon).Drawable != null)
            {
                using (var d = view.FindViewById<ImageView>(Resource.Id.ImageIcon).Drawable as BitmapDrawable)
                {
                    if (d != null && d.Bitmap != null)
                    {
                        d.Bitmap.Dispose();
                    }
                }
            }
            // An empty or whitespace icon name clears the image rather than leaving the previous
            // item's picture in a recycled row.
            if (!string.IsNullOrWhiteSpace(tableItem.MenuIcon))
            {
                // The continuation runs on the synchronization context current here, normally the
                // UI thread, which Android requires for touching the ImageView.
                ResourceManager.GetBitmapAsync(context.Resources, tableItem.MenuIcon)
                .ContinueWith(t =>
                    {
                        var bitmap = t.Result;
                        if (bitmap != null)
                        {
                            view.FindViewById<ImageView>(Resource.Id.ImageIcon).SetImageBitmap(bitmap);
                            bitmap.Dispose();
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext()
                );
            }
            else
            {
                view.FindViewById<ImageView>(Resource.Id.ImageIcon).SetImageBitmap(null);
            }
            if (view.FindViewById<ImageView>(Resource.Id.ImageRight).Drawable != null)
            {
                using (var d = view.FindViewById<ImageView>(Resource.Id.ImageRight).Drawable as BitmapDrawable)
                {
                    if (d != null && d.Bitmap != null)
                    {
                        d.Bitmap.Dispose();
                    }
                }
            }
            // This is the same dispose-then-load sequence as for the icon, applied to the
            // right-hand image named by MenuJump.
            if (!string.IsNullOrWhiteSpace(tableItem.MenuJump))
            {
                ResourceManager.GetBitmapAsync(context.Resources, tableItem.MenuJump)
                .ContinueWith(t =>
                    {
                        var bitmap = t.Result;
                        if (bitmap != null)
                        {
                            view.FindViewById<ImageView>(Resource.Id.ImageRight).SetImageBitmap(bitmap);
                            bitmap.Dispose();
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext()
                );
            }
            else
            {
                view.FindViewById<ImageView>(Resource.Id.ImageRight).SetImageBitmap(null);
            }
            return view;
        }
        #endregion
    }
}
