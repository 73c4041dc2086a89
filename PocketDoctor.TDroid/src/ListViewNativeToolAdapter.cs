/*
 * Binds settings entries to rows built from the cell_tool layout for the tool renderer. Each row
 * shows Name and Content as text, plus an icon loaded asynchronously from ImageFile. The items are
 * copied once when the adapter is built. Recycled rows have their previous bitmap disposed before
 * a new one is set.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;
using PocketDoctor.Controls;
using SettingsTools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;

namespace PocketDoctor.TDroid
{
    public class ListViewNativeToolAdapter : BaseAdapter<SettingsTool>
    {
        /// <summary>
        /// This is a copied list, and assigning Items replaces it wholesale.
        /// </summary>
        IList<SettingsTool> tableItems = new List<SettingsTool>();
        readonly Android.App.Activity context;
        public IEnumerable<SettingsTool> Items
        {
            set
            {
                tableItems = value.ToList();
            }
        }

        public ListViewNativeToolAdapter(Android.App.Activity context, PocketDoctor.Controls.ListViewNativeTool view) : base()
        {
            this.context = context;
            tableItems = view.Items.ToList();
        }

        #region implemented abstract members of BaseAdapter

        public override SettingsTool this[int position]
        {
            get { return tableItems[position]; }
        }

        /// <summary>
        /// The position doubles as the row id.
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
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.cell_tool, null);
            }
            view.FindViewById<TextView>(Resource.Id.Text).Text = tableItem.Name;
            view.FindViewById<TextView>(Resource.Id.ColorTextView).Text = tableItem.Content;

            // A recycled row still holds the previous item's bitmap, which is disposed before the
            // new icon is loaded.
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
            if (!string.IsNullOrWhiteSpace(tableItem.ImageFile))
            {
                // The continuation is scheduled on the synchronization context current when
                // GetView runs, normally the UI thread, so the ImageView is updated there.
                ResourceManager.GetBitmapAsync(context.Resources, tableItem.ImageFile)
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
                // When there is no image file name, the icon is cleared so a recycled row shows
                // none.
                view.FindViewById<ImageView>(Resource.Id.ImageIcon).SetImageBitmap(null);
            }
            return view;
        }
        #endregion
    }
}
