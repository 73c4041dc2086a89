/*
 * Shows a saved memo's title, text and attached pictures read-only, laying the pictures out four
 * per grid row; tapping a picture opens its path in WebViewShow.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Refit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Framework;
using Ralnerex.Core;

namespace PocketDoctor
{
	public partial class PatientInMemoDetail : ContentPage
	{
		PatientDetailViewModel viewmodel;
		List<ApiPatientInMemoAtt> listMemoImage;
		List<string> list_MemoImage;
		TapGestureRecognizer memoImageTap = new TapGestureRecognizer ();

		int left, top, count;

		public PatientInMemoDetail ()
		{
			InitializeComponent ();
			Title = "便签详情";
		}

		public PatientInMemoDetail (PatientInMemoTodoEntity entity) : this ()
		{
			viewmodel = new PatientDetailViewModel ();
			memoTitle.Text = entity.Title;
			memoContent.Text = entity.Desc;

			// The grid and the tap handler are set up only when the memo has attachments;
			// otherwise only the title and text are shown.
			if (entity.Attachs != null && entity.Attachs.Count > 0) {
				this.listMemoImage = entity.Attachs;
				list_MemoImage = new List<string> ();
				foreach (ApiPatientInMemoAtt att in listMemoImage) {
					list_MemoImage.Add (att.PathName);
				}

				count = list_MemoImage.Count;

				left = 0;
				top = 0;

				for (int i = 0; i < count; i++) {
					Image im = new Image () {
						Source = list_MemoImage [i],
						HeightRequest = 100,
						WidthRequest = 70,
						ClassId = list_MemoImage [i]
					};				
					im.GestureRecognizers.Add (this.memoImageTap);
					gridMemoImage.Children.Add (im, left, top);
					// The column resets to 0 after column 3, so the fifth picture starts row 1.
					if (left < 3) {
						left++;				
					} else {
						left = 0;
						top++;
					}
				}

				this.memoImageTap.Tapped += async (object sender, EventArgs e) => {
					Image im = (Image)sender;
					// ClassId holds the attachment's PathName, set when the image was built.
					string imagePath = im.ClassId;

					await Navigation.PushAsync (new WebViewShow (imagePath, "图片", "picture", false));
				};
			}
		}
	}
}
