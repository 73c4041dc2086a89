/*
 * Builds a white, framed tile with a large centred icon, a small badge image and a caption on a
 * RelativeLayout. Every position is computed from the parent's size whenever it lays out. The
 * constructor stores the caption and index for callers; Row and Col are not touched here.
 */
using System;
using Xamarin.Forms;
using PocketDoctor;

namespace PocketDoctor
{

    public class ImageButtonView : ContentView
    {
        /// <summary>
        /// Exposed so callers can swap the badge; its ClassId is set to the same source string,
        /// which lets them read back which badge was assigned.
        /// </summary>
        public Image imageTiny { get; set;}
        public string Contents { get; set; }
        public int Index{ get; private set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public ImageButtonView(string content, string sourceMain, string sourceTiny, int index)
        {
            var mainLayout = new RelativeLayout ()
            {
            };
            Contents = content;
            Index=index;
            mainLayout.BackgroundColor = Color.White;
             
            // InputTransparent on this image and on the badge lets taps fall through to the tile
            // instead of stopping at the images.
            var imageMain = new Image{ Source = sourceMain, InputTransparent = true };
            mainLayout.Children.Add(imageMain,
            Constraint.RelativeToParent((parent) =>
                {
                    // Centring subtracts half of the image's current Width, so the offset is only
                    // exact once the image itself has been laid out.
                    return parent.Width / 2 - imageMain.Width / 2;
                }),
            Constraint.RelativeToParent((parent) =>
                {
                    return parent.Height * 0.25;
                }),
            Constraint.RelativeToParent((parent) =>
                {
                    // Width and height both use 45% of the parent's width, keeping the icon
                    // square: a 200-wide tile gives a 90 by 90 icon, placed at a quarter of the
                    // tile's height.
                    return (parent.Width * 0.45);
                }),
			Constraint.RelativeToParent((parent) =>
				{
					return (parent.Width * 0.45);
				})
			);

            imageTiny = new Image
            {
                HeightRequest = 15,
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Source = sourceTiny,
                ClassId=sourceTiny,
                InputTransparent = true
            };
            mainLayout.Children.Add(imageTiny,
                Constraint.RelativeToParent((parent) =>
                    {
                        // X, Y and the box height are all a sixth of the parent's height, so a
                        // 120-high tile puts a 20-high badge box at (20, 20).
                        return parent.Height / 6;
                    }),
                Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Height / 6;
                    }),
                Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width;
                }),


            Constraint.RelativeToParent((parent) =>
            {
                return (parent.Height / 6);
            })
            );

            var title = new Label()
            {
                Text = content,
                TextColor = Color.Gray,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions=LayoutOptions.End,
            };

            mainLayout.Children.Add(title,
                 Constraint.Constant(0),
					Constraint.RelativeToParent((parent) =>
					{
						// The caption box starts 50 units above the tile's bottom and spans the
						// full tile width.
						return (parent.Height-50);
					}),

					Constraint.RelativeToParent((parent) =>
					{
						return (parent.Width);
					}),
					Constraint.RelativeToParent((parent) =>
					{
						return (parent.Height);
					})

            );

            Frame frame = new Frame()
            {
                Content = mainLayout,
            };
            this.Padding = new Thickness(2);
            this.Content = frame;
            this.BackgroundColor = Color.White;


        }
    }
}
