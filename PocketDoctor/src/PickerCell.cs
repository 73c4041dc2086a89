/*
 * List cell that places a text label and one replaceable picker view side by side in a horizontal
 * row.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace PocketDoctor
{
    public class PickerCell : ViewCell
    {
        Label _label { get; set; }
        View _picker { get; set; }
        StackLayout _layout { get; set; }
        internal string Label
        {
            set { _label.Text = value; }
            get { return _label.Text; }
        }

        /// <summary>
        /// Write-only. Assigning removes any earlier picker from the row before adding the new one,
        /// so the row holds the label followed by at most one picker.
        /// </summary>
        public View Picker
        {
            set
            {
                if (_picker != null)
                {
                    _layout.Children.Remove(_picker);
                }

                _picker = value;
                _layout.Children.Add(_picker);
            }
        }

        public PickerCell()
        {
            _label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Font = Font.SystemFontOfSize(15),
            };
            _layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(15, 5)
            };
            _layout.Children.Add(_label);
            View = _layout;
        }
    }
}
