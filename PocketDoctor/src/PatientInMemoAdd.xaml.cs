/*
 * Composes a patient memo with up to eight attached pictures and saves it to the local database.
 * The parameterless constructor builds the page and its toolbar items. The overload taking the
 * patient id chains to it and wires the commands and the thumbnail tap. MediaViewModel holds the
 * picture lists and raises a refresh event that redraws the thumbnail grid. Saving writes the memo
 * and then its images, notifies listeners and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Refit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Connectivity.Plugin;
using Ralnerex.Framework;
using Ralnerex.Core;

namespace PocketDoctor
{
	public partial class PatientInMemoAdd : ContentPage
	{
		ToolbarItem addImage;
		ToolbarItem saveMemo;
		MediaViewModel viewmodel;

		//grid position
		int left, top;

		List<string> listImagePath = new List<string>();
		Grid grid = new Grid();
		MemoImageEntity memoImageEntity;
		public delegate void saveorupdatedelegate ();
		ApiPatientInMemo apiMemo;
		ApiPatientInMemoImage apiMemoImage;
		/// <summary>
		/// Raised after a memo and its images are saved, just before the page is popped.
		/// </summary>
		public event saveorupdatedelegate saveorupdateevent;

		TapGestureRecognizer memoImageTap = new TapGestureRecognizer ();
		public PatientInMemoAdd ()
		{
			InitializeComponent ();
			Title = "新建便签";
			viewmodel = new MediaViewModel ("media");
			viewmodel.RefreshDataEvent += new MediaViewModel.RefreshDataDelegate (RefreshHandler);
			addImage = new ToolbarItem () {
				Text = "图片"
			};
			saveMemo = new ToolbarItem () {
				Text = "保存"
			};
			ToolbarItems.Add (saveMemo);
			ToolbarItems.Add (addImage);
		}

		/// <summary>
		/// Only this overload sets the toolbar commands and the tap handler, so the parameterless
		/// constructor alone yields buttons that do nothing.
		/// </summary>
		public PatientInMemoAdd (string entity) : this ()
		{
			apiMemo = new ApiPatientInMemo ();
			apiMemoImage = new ApiPatientInMemoImage ();

			addImage.Command = new Command (async () => {
				// Blocks adding once the view model holds exactly eight pictures.
				if (8 - viewmodel.list_memo_image.Count == 0) {
					DependencyService.Get<ISystemToast> ().DisplayToast ("你添加图片已达到最大数8张");
				} else {

					var action = await DisplayActionSheet ("附件", null, null, "图片", "拍照"); 
					switch (action) {
					case "图片":
						{
							try {
								viewmodel.SelectPicture ();
							} catch (Exception) {							
							}
						}
						break;
					case "拍照":
						{
							viewmodel.TakePictureMemo ();
						}				
						break;
					}
				}
			});
			saveMemo.Command = new Command (() => {
				apiMemo.Title = memoTitle.Text;
				apiMemo.Content = memoContent.Text;
				apiMemo.PatId = entity;
				apiMemo.CreateTime = formatTime (DateTime.Now.ToString ("yyyyMMddHHmmss"));
				List<dbPatientMemo> dbmemos = new List<dbPatientMemo> ();
				// The memo row is saved before its Id is read, so each image row below can carry
				// that Id as MemoId.
				dbPatientMemo dbmemo = apiMemo.ParseTodb ();
				App.Database.SavePatientMemo (dbmemo);
				int memoId = dbmemo.Id;
				// One image object is reused: each pass pairs the picture with the thumbnail at
				// the same index and saves a fresh database row from it.
				for (int i = 0; i < viewmodel.list_memo_image.Count; i++) {
					apiMemoImage.MemoId = memoId;
					apiMemoImage.MemoImage = viewmodel.list_memo_image [i];
					apiMemoImage.MemoImageShink = viewmodel.list_memo_imageshink [i];
					App.Database.SavePatientMemoImage (apiMemoImage.ParseTodb ());
				}
				if (saveorupdateevent != null) {
					saveorupdateevent ();
				}
				Navigation.PopAsync ();
			});

			this.memoImageTap.Tapped += async (object sender, EventArgs e) => {
				Image im = (Image)sender;
				// ClassId carries the thumbnail path that RefreshImageHandler set when it built
				// the image.
				string imagePath = im.ClassId;
				var result = await DisplayAlert ("提示", "删除该图片", "确定", "取消");
				if (result) {
					viewmodel.RemoveImagePath (imagePath);
				}
			};
		}

		void RefreshImageHandler ()
		{
			gridMemoImage.Children.Clear ();
			// Appends a fixed image name to the thumbnail list so it is laid out as the grid's
			// last cell.
			viewmodel.list_memo_imageshink.Add ("bq_tianjiatupian_icon");
			
			int count = viewmodel.list_memo_imageshink.Count;

			left = 0;
			top = 0;

			for (int i = 0; i < count; i++) {
				Image im = new Image () {
					Source = viewmodel.list_memo_imageshink [i],
					HeightRequest = 80,
					WidthRequest = 55,
					ClassId = viewmodel.list_memo_imageshink [i]
				};
				im.GestureRecognizers.Add (this.memoImageTap);
				gridMemoImage.Children.Add (im, left, top);
				// Four columns per row: after column 3 the next image wraps, so the fifth image
				// lands at column 0, row 1.
				if (left < 3) {
					left++;				
				} else {
					left = 0;
					top++;
				}
			}
		}

		void RefreshHandler ()
		{
			RefreshImageHandler ();
		}

		string formatTime (string timestr)
		{
			// Turns yyyyMMddHHmmss into yyyy/MM/dd HH:mm: the two seconds digits are cut, then
			// each insert index counts the separators already added.
			timestr = timestr.Substring (0, timestr.Length - 2);
			timestr = timestr.Insert (4, "/");
			timestr = timestr.Insert (7, "/");
			timestr = timestr.Insert (10, " ");
			timestr = timestr.Insert (13, ":");
			return timestr;
		}
	}
}
