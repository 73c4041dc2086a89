/*
 * Page for composing a new staff submission with a title, body text and up to eight pictures,
 * saved through EmployTrainViewModel. The Save toolbar command checks the two labels, builds an
 * ApiEmployTrain entity with one ApiAfficheAttach per picture path, and calls AddEmployTrain. When
 * pictures exist it also uploads them, then pops the page and raises saveorupdateevent. Thumbnails
 * come from the view model's list_memo_imageshink, and the grid is rebuilt whenever the view model
 * raises RefreshDataEvent. Every thumbnail shares one tap recognizer that either opens the
 * add-picture menu or offers deletion, depending on the tapped image's ClassId.
 */
using System;

using Xamarin.Forms;
using System.Collections.Generic;

using Xamarin.Forms.Xaml;

using Acr.UserDialogs;
using Toasts.Forms.Plugin.Abstractions;
using Ralnerex.Framework;


namespace PocketDoctor
{
	public partial class EmployTrainAdd : BaseLoginPage
	{
		/// <summary>
		/// One recognizer is shared by every thumbnail; the handler tells them apart by the tapped
		/// Image's ClassId, which holds its path.
		/// </summary>
		private TapGestureRecognizer memoImageTap = new TapGestureRecognizer ();
		private EmployTrainViewModel viewmodel;

		public delegate void saveorupdatedelegate ();
		public event saveorupdatedelegate saveorupdateevent;

		//编辑备忘录的保存工具栏按钮
		private ToolbarItem tool_Save;
		/// <summary>
		/// Column and row cursors that RefreshImageHandler uses while placing thumbnails in the
		/// grid.
		/// </summary>
		private int left;
		private int top;
		//标记该备忘录是否已经保存
		private bool IsSaved;

		public EmployTrainAdd ()
		{
			InitializeComponent ();
			Title = "员工直通车";
			viewmodel = new EmployTrainViewModel("suggestionadd");
			BindingContext = viewmodel;
			viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
			//工具栏按钮添加
			ToolbarItems.Add (tool_Save = new ToolbarItem {
				Text = "保存",
				Order = ToolbarItemOrder.Default
			});
			//保存方法
			tool_Save.Command = new Command (async () => {
				//如果未保存
				if (!IsSaved) {

					// IsSaved is set at once so a second tap while a save is awaiting is ignored;
					// each validation failure and the end of the save attempt reset it to false.
					IsSaved = true;

					// The ?? guards a null Text, so an empty or whitespace-only title is rejected
					// with a toast instead of throwing.
					if (string.IsNullOrEmpty ((labTitle.Text ?? "").ToString ().Trim ())) {
						ShowToast (ToastNotificationType.Info, "标题不能为空");//显示toast信息
						IsSaved = false;
					} else {
						if (string.IsNullOrEmpty ((labContent.Text ?? "").ToString ().Trim ())) {

							ShowToast (ToastNotificationType.Info, "内容不能为空");
							IsSaved = false;
						} else {
							using (UserDialogs.Instance.Loading ("保存中")) {
								var entity = new Ralnerex.Framework.ApiEmployTrain ();
								entity.Affiches = new List<ApiAfficheAttach> ();

								//编辑备忘录实体赋值
								//填写Model中的保存项
								entity.zt = labTitle.Text.ToString ().Trim ();
								entity.nr = labContent.Text.ToString ().Trim ();

								entity.hfbz = "0";
								entity.shbz = "0";
								entity.tjr = AppGlobal.CurrentUser;
								entity.tjid = AppGlobal.CurrentUserNo;
								entity.tjsj = DateTime.Now;
								entity.cjsj = DateTime.Now;

								// Each picture path becomes an attachment record carrying only the
								// file name and the current user's number; the image data itself
								// goes up later through UploadFile.
								for (int i = 0; i < viewmodel.list_memo_image.Count; i++) {
									ApiAfficheAttach attach = new ApiAfficheAttach ();


									attach.PersonId = AppGlobal.CurrentUserNo;
									attach.Name = (viewmodel.GetFileNameFromPath (viewmodel.list_memo_image [i]));
									entity.Affiches.Add (attach);
								}

								// Without attachments, any AddEmployTrain result other than -1 is
								// enough to close the page. With attachments, UploadFile must also
								// succeed before the uploaded local files are deleted and the page
								// closes.
								if (entity.Affiches.Count == 0) //无附件
                                {
									int result = await viewmodel.AddEmployTrain (entity);
									if (result != (-1)) {
										ShowToast (ToastNotificationType.Info, "保存成功");
										if (saveorupdateevent != null) {
											saveorupdateevent ();
										}
										await Navigation.PopAsync (); }
									else {
										ShowToast (ToastNotificationType.Info, "保存失败");
									}
								} else {
									int result = await viewmodel.AddEmployTrain (entity);
									if (result != -1) {
										if (viewmodel.list_memo_image.Count != 0) {

											if (await viewmodel.UploadFile ()) {
												ShowToast (ToastNotificationType.Info, "保存成功");
												viewmodel.DeleteUploadedFile ();
												if (saveorupdateevent != null) {
													saveorupdateevent ();
												}
												await Navigation.PopAsync ();
											} else {
												ShowToast (ToastNotificationType.Info, "保存失败");
											}

										}
									} else if (result == -1) {
										ShowToast (ToastNotificationType.Info, "保存失败");


									}
								}


								IsSaved = false;

							}
						}
					}

				}
			});
			//添加图片点击添加事件
			memoImageTap.Tapped += async (sender, e) => {
				//如果点击添加
				var image = (Image)sender;
				var imagePath = image.ClassId;
				// The add button is the thumbnail whose ClassId is "bq_tianjiatupian_icon";
				// tapping any other thumbnail offers to remove that picture.
				if (imagePath.Equals ("bq_tianjiatupian_icon")) {


					// IsLockAllow stays false while the picker or camera is open; OnAppearing and
					// OnDisappearing set it back to true.
					AppGlobal.IsLockAllow = false;
					// The limit counts list_memo_image, so once eight pictures are attached the
					// add button only shows a toast.
					if (viewmodel.list_memo_image.Count >= 8) {
						ShowToast (ToastNotificationType.Info, "你添加图片已达到最大数8张");
					} else {


						// A dismissed sheet returns null and skips both the picker and the choice
						// log. The add-picture log after this block is written on every tap of the
						// add button, even at the limit.
						string action = await DisplayActionSheet ("附件", null, null, "图片", "拍照");
						if (action != null) {
							switch (action) {
							case "图片":
								// A failure while picking from the gallery is swallowed, leaving
								// the list unchanged.
								try {
									
									await viewmodel.SelectPicture ();
								} catch (Exception) {
									
								}
								break;
							case "拍照":
								await viewmodel.TakePictureMemo ();
								break;
							
							default:
								break;
							}
							await viewmodel.applicationService.PostModuleUseLog ("员工直通车－新建", action, "添加图片方式", "");
						}
					}
					await viewmodel.applicationService.PostModuleUseLog ("员工直通车－新建", "添加图片", "", "");
				} else {
					//如果点击删除	
					if (await DisplayAlert ("提示", "删除该图片", "确定", "取消")) {
						viewmodel.RemoveImagePath (imagePath);
					}
				}
			};

			RefreshImageHandler ();
		}
		private void Viewmodel_RefreshDataEvent ()
		{
			RefreshImageHandler ();
		}
		/// <summary>
		/// 刷新图片
		/// </summary>
		private void RefreshImageHandler ()
		{
			//清空图片控件
			gridMemoImage.Children.Clear ();
			// Thumbnails fill the grid four per row: left runs 0 to 3, then wraps to 0 while top
			// advances. For example, the sixth image (i = 5) lands at column 1, row 1.
			int count = viewmodel.list_memo_imageshink.Count;

			left = 0;
			top = 0;
			//将所有图片加到控件上 每行4个依次向下
			for (int i = 0; i < count; i++) {
				var ImageAfter = new Image () {
					Source = viewmodel.list_memo_imageshink [i],
					HeightRequest = 80,
					WidthRequest = 55,
					ClassId = viewmodel.list_memo_imageshink [i]
				};
				ImageAfter.GestureRecognizers.Add (memoImageTap);
				gridMemoImage.Children.Add (ImageAfter, left, top);
				if (left < 3)
					left++;
				else {
					left = 0;
					top++;
				}
			}
		}
		protected override void OnAppearing ()
		{
			AppGlobal.IsLockAllow = true;
			base.OnAppearing ();
		}
		protected override void OnDisappearing ()
		{
			AppGlobal.IsLockAllow = true;
			base.OnDisappearing ();
		}

		/// <summary>
		/// Shows a one-second toast titled "操作 " plus the lower-cased type name, e.g. "操作 info".
		/// Callers do not wait for it.
		/// </summary>
		private async void ShowToast (ToastNotificationType type, string msg)
		{
			var notificator = DependencyService.Get<IToastNotificator> ();

			await notificator.Notify (type, "操作 " + type.ToString ().ToLower (), msg, TimeSpan.FromSeconds (1)); 
		}
	}
}
