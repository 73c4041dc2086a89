/*
 * Wraps a hex colour string and turns it into a Xamarin.Forms colour on request; DarkBlue is one
 * shared instance.
 */
namespace Ralnerex.Framework.Helpers
{
    /// <summary>
    /// 主题颜色（十六进制）
    /// </summary>
    public class Color
    {
        public static readonly Color DarkBlue = new Color("#2C3E50");

        public string Hex { get; private set; }

        public Color(string hex)
        {
            Hex = hex;
        }

        public Xamarin.Forms.Color ToFormsColor()
        {
            // Hex is not checked when set; it is parsed on each call.
            return Xamarin.Forms.Color.FromHex(Hex);
        }
    }
}
