/*
 * Page opened for a push notification: it shows a fixed message followed by the notification's
 * parameter text, and a button that leads back to the home page. The button replaces the
 * application's main page with a new NavigationPage around a new HomePage, so the current
 * navigation stack is discarded rather than popped.
 */
using System;
using Xamarin.Forms;



namespace PocketDoctor
{
    public class PushNotifMessageDisplay : ContentPage
    {
        public PushNotifMessageDisplay(string parameterValue)
        {
            this.Title = "Awesome App";

            // The border colour matches the background and the border width is zero, so no outline
            // shows; EndAndExpand pushes the button to the bottom of the stack.
            Button btnReply = new Button
            {
                Text = "Go back to Homepage",
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#FF3300"),
                BorderRadius = 0,
                BorderWidth = 0,
                BorderColor = Color.FromHex("#FF3300"),
                VerticalOptions = LayoutOptions.EndAndExpand,//底部按钮
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            btnReply.Clicked += (object sender, EventArgs args) =>
            {

                Application.Current.MainPage = new NavigationPage(new HomePage());

            };


            var showPageInformation = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 5, 10, 10)
            };

            // parameterValue follows two line breaks; a null value adds nothing, because string
            // concatenation treats null as empty.
            showPageInformation.Children.Add(
                                    new Label
                                    {
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                                        XAlign = TextAlignment.Center,
                                        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                                        Text = "This is the Push Notification Message Display Page ! The paramaters from the Push Notification will be displayed here...\n\n" + parameterValue
                                    }
                                  );

            // The button is added after the label, so it sits below the message.
            showPageInformation.Children.Add(btnReply);

            Content = showPageInformation;


        }
    }
}
