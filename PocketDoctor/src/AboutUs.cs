/*
 * Builds a page whose content is centred vertically and stacks three centred labels: the
 * organisation name at size 20, the version, and the version number in grey. All three values are
 * read from AppGlobal once, at construction, so later changes to them don't show.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 关于我们
    /// </summary>
    public class AboutUs : ContentPage
    {
        public AboutUs()
        {
            this.Title = "关于我们";
            this.BackgroundColor = Color.White;
            this.Content = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new Label { Text = AppGlobal.Organization, FontSize = 20, HorizontalOptions = LayoutOptions.Center },
                    new Label { Text = "当前版本：" + AppGlobal.Version, HorizontalOptions = LayoutOptions.Center },
                    new Label { Text = "版本号：" + AppGlobal.Ver, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.Center },
                }
            };
        }
    }
}
