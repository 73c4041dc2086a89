namespace PocketDoctor.TDroid
{
    /// <summary>
    /// The app's resource ids (what Resource.designer.cs holds in an Android build), written by hand.
    /// The layouts themselves are built in Layouts.cs; the drawables are looked up by name.
    /// </summary>
    public partial class Resource
    {
        public static class Layout
        {
            public const int activity_pushnotification = 0x7f030000;
            public const int cell_menu = 0x7f030001;
            public const int cell_tool = 0x7f030002;
        }

        public static class Id
        {
            public const int text_view1 = 0x7f070000;
            public const int webview = 0x7f070001;
            public const int Text = 0x7f070002;
            public const int ColorTextView = 0x7f070003;
            public const int ImageIcon = 0x7f070004;
            public const int ImageRight = 0x7f070005;
        }

        public static class Drawable
        {
            public const int left_liebiao = 0x7f020000;
            public const int menz_icon_2 = 0x7f020001;
            public const int wd_shezhi_icon = 0x7f020002;
            public const int wd_wodeshenqing_icon = 0x7f020003;
            public const int yy_icon_2 = 0x7f020004;
            public const int zhuy_icon_2 = 0x7f020005;
        }
    }
}
