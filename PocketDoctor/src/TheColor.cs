/*
 * Shared colour values for the navigation bar and text styling.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public static class TheColor
    {
        public static Color NaviBarColor = Color.FromRgb(106, 198, 221);

        public static Color NaviBarTextColor = Color.White;

        /// <summary>
        /// Same hex value as AdvicRed, so the two always render alike.
        /// </summary>
        public static Color WomenColor = Color.FromHex("ff5858");

        public static Color AdviceBlue = Color.FromHex("5858ff");

        public static Color AdviceBlack = Color.FromHex("0F0F0F");

        /// <summary>
        /// Same value as WomenColor.
        /// </summary>
        public static Color AdvicRed = Color.FromHex("ff5858");

        public static Color TextBlue = Color.FromHex("1dcbf0");
    }
}
