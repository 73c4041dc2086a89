/*
 * Builds a tappable dashboard tile from a DashSquare: a white RelativeLayout holding a centered
 * icon, a gray caption and a small corner image. Each child is placed by constraints computed from
 * the parent's current size, so the tile scales with whatever space it gets. A tap anywhere on the
 * layout raises Tapped with the same square passed to the constructor. WidgetTappedEventArgs only
 * wraps a page Type; the tile's own event carries the DashSquare instead.
 */
using System;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using DaldeTec.Controls.Charts;
using System.Net.Http;
using XLabs.Platform.Services;
using XLabs.Platform.Services.Geolocation;


using System.CodeDom.Compiler;

using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using XLabs.Ioc;

using Acr.UserDialogs;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{
	public class WidgetTappedEventArgs : EventArgs
	{
		private Type _page;
		public Type Page
		{ 
			get {
				return _page;
			}
		}


		public WidgetTappedEventArgs (Type page) {
			_page = page;
		}
	}
	public class DashWidgetView : ContentView
	{
		public event EventHandler<DashSquare> Tapped;
		public DashSquare Square { get; set;}
		public string ImageSourceTiny { get; set;}
		public Image imageTiny{ get; set;}
		public string Contents { get; set;}


		public DashWidgetView(DashSquare square)
		{
			Square = square;

			Contents = square.Text;
			ImageSourceTiny = square.TinyImage;
			var layout = new RelativeLayout ();
			var tapGestureRecognizer = new TapGestureRecognizer ();
			// Tapped is checked for null so a tile with no subscribers ignores taps; the icon and
			// caption are InputTransparent so touches on them reach the layout's recognizer.
			tapGestureRecognizer.Tapped += (s, e) => {
				if (Tapped != null) 
				{
					Tapped (this, square);
				}
			};
			layout.GestureRecognizers.Add (tapGestureRecognizer);
			layout.BackgroundColor = Color.White;
			var backgroundImageView = new Image  {
				Source = new FileImageSource{ File=square.BackgroundImage },
				Aspect=Aspect.AspectFill,
				InputTransparent=false

			};

		

			var iconImage = new Image {
				Source = new FileImageSource{ File=square.IconImage},
				InputTransparent=true

			};


			// The icon is centered using its own width, placed 6% down, and sized to 70% of the
			// parent width on both sides so it stays square; a 100-wide parent gives a 70x70 icon
			// at x = 50 - 35 = 15.
			layout.Children.Add (iconImage,Constraint.RelativeToParent((parent)=>{ return parent.Width/2-iconImage.Width/2;}),Constraint.RelativeToParent ((parent)=>{ return parent.Height*0.06;}),
				Constraint.RelativeToParent ((parent)=>{ return parent.Width*0.7;}),Constraint.RelativeToParent ((parent)=>{ return parent.Width*0.7;}) );
			// The x constraint reads iconImage.Width, which is only known after a layout pass, so
			// the layout is recomputed whenever the icon's size changes.
			iconImage.SizeChanged += (sender, e) => 
				layout.ForceLayout ();
			var label = new Xamarin.Forms.Label () {
				Text = square.Text,
				XAlign = TextAlignment.Center,
				TextColor = Color.Gray,
				FontSize = 12,
				InputTransparent=true
			};

			// The caption spans the full width, starting at 60% of the height.
			layout.Children.Add (label, Constraint.Constant(0.0), Constraint.RelativeToParent ((parent)=> { return parent.Height*0.6;}),
				Constraint.RelativeToParent ((parent)=>{ return parent.Width;}), Constraint.RelativeToParent ((parent)=>{ return parent.Height;}));

			imageTiny=new Image (){
				Source = new FileImageSource{ File=ImageSourceTiny},
				ClassId=square.TinyImage,


			};
			// The corner image sits 70% across and 10% down, sized to one sixth of the parent's
			// width and height.
			layout.Children.Add (imageTiny,Constraint.RelativeToParent ((parent)=>{ return parent.Width*0.7;}),Constraint.RelativeToParent ((parent)=>{ return parent.Height*0.1;}),
				Constraint.RelativeToParent ((parent)=>{ return parent.Width/6;}),Constraint.RelativeToParent ((parent)=>{ return parent.Height/6;}) );
			Content = layout;

		}
	}




}
