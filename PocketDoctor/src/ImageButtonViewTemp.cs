/*
 * Builds a white tile that stacks a centered main image, a 15x15 small image pushed to the top
 * end, and a small gray caption inside a transparent, shadowless Frame. The caption and Index are
 * set once at construction. Row and Col are plain values for whoever places the tile. imageTiny is
 * public so its Source can be changed later.
 */
using System;
using Xamarin.Forms;

namespace PocketDoctor
{
    public class ImageButtonViewTemp : ContentView
    {
        /// <summary>
        /// 图片对象
        /// </summary>
        private Image imageMain;

        /// <summary>
        /// 小图片对象
        /// </summary>
        public Image imageTiny { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Contents { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 行
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// 列
        /// </summary>
        public int Col { get; set; }

        /// <summary>
        /// Index can only be set here; Contents stays settable, but changing it later does not
        /// update the caption label. sourceTiny is also used as the small image's ClassId.
        /// </summary>
        public ImageButtonViewTemp(string content, string sourceMain, string sourceTiny, int index)
        {
            this.Contents = content;
            this.Index = index;

            //图片
            this.imageMain = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = sourceMain,
            };

            //小图片
            this.imageTiny = new Image
            {
                HeightRequest = 15,
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Source = sourceTiny,
                ClassId = sourceTiny,
            };

            //图片描述
            Label labelContent = new Label
            {
                Text = content,
                TextColor = Color.Gray,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
            };

            //设置间距
            this.Padding = new Thickness(2);

            // Spacing 0 keeps the three children touching, and the bottom padding of 0 puts the
            // caption at the tile's lower edge.
            Frame frame = new Frame
            {
                OutlineColor = Color.Transparent,
                HasShadow = false,
                Padding = new Thickness(5, 10, 5, 0),
                Content = new StackLayout
                {
                    Spacing = 0,
                    Children =
                {
                    imageMain,imageTiny,labelContent
                }
                }
            };
            this.Content = frame;

            this.BackgroundColor = Color.White;

        }
    }
}
