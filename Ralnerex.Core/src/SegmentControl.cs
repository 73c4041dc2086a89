/*
 * Shows a horizontal row of buttons, one per AddSegment call, indexed from 0 in order of adding.
 * Tapping a button sets SelectedSegment to its index, which repaints every button and raises
 * SelectedSegmentChanged. The selected button is filled with the tint colour and has white text;
 * the others are white with tinted text and borders.
 */
using System;
using Xamarin.Forms;

namespace Ralnerex.Core
{
    /// <summary>
    /// 分段选择控件：一排按钮，点按或设置 SelectedSegment 时选中该段并触发 SelectedSegmentChanged（新序号）
    /// </summary>
    public class SegmentControl : ContentView
    {
        readonly StackLayout segments = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        Color tintColor = Color.FromHex("#007AFF");
        /// <summary>
        /// -1 matches no button, so all segments paint unselected until a selection is set.
        /// </summary>
        int selectedSegment = -1;

        public event EventHandler<int> SelectedSegmentChanged;

        public SegmentControl()
        {
            Content = segments;
        }

        public Color TintColor
        {
            get { return tintColor; }
            set { tintColor = value; Paint(); }
        }

        public int SelectedSegment
        {
            get { return selectedSegment; }
            set
            {
                selectedSegment = value;
                Paint();
                // Fires on every set, even for the same value or an index with no button; with no
                // matching button, none is painted as selected.
                SelectedSegmentChanged?.Invoke(this, value);
            }
        }

        public void AddSegment(string title)
        {
            // The index is taken before the add, so for "A" then "B" the click handlers set 0 and
            // 1.
            int index = segments.Children.Count;
            var button = new Button { Text = title, HorizontalOptions = LayoutOptions.FillAndExpand, BorderWidth = 1 };
            button.Clicked += (sender, e) => SelectedSegment = index;
            segments.Children.Add(button);
            // Gives the new button the current tint and selection colours.
            Paint();
        }

        void Paint()
        {
            for (int i = 0; i < segments.Children.Count; i++)
            {
                // The cast holds because AddSegment is the only code that adds children.
                var button = (Button)segments.Children[i];
                button.BorderColor = tintColor;
                button.BackgroundColor = i == selectedSegment ? tintColor : Color.White;
                button.TextColor = i == selectedSegment ? Color.White : tintColor;
            }
        }
    }
}
