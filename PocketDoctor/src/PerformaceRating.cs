/*
 * Shows a web-based performance rating page inside a web view. A loading indicator stays up until
 * the page finishes loading. A toolbar button steps back through the web view's own history.
 */
using Acr.UserDialogs;
using ModernHttpClient;
using PocketDoctor.RestApi.ProductionInterface;
using System;
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class PerformaceRating : ContentPage
	{
		ToolbarItem tool_Back;
		public PerformaceRating()
		{
			InitializeComponent();
			tool_Back = new ToolbarItem
			{
				Text = "返回",
			};
			ToolbarItems.Add(tool_Back);
			tool_Back.Command = new Command(() =>
			{
				// 返回 goes back inside the web view, not back to the previous app page.
				webviewCritical.GoBack();
			});

			UserDialogs.Instance.ShowLoading("加载中");
			// Host plus pingyouurl serves as a format template, filled with the user number and
			// the trimmed, URL-encoded user name.
			string CryStr = AppGlobal.Host + AppGlobal.pingyouurl;
			String url = string.Format(CryStr, AppGlobal.CurrentUserNo, System.Net.WebUtility.UrlEncode(AppGlobal.CurrentUser.Trim()));
			webviewCritical.Url =url;
			webviewCritical.FakeWeChat = true;
			webviewCritical.Token = AppGlobal.Token;
			// This hides the loading indicator shown above; the handler runs on every
			// LoadFinished.
			webviewCritical.LoadFinished += (o, e) =>
			{
				UserDialogs.Instance.HideLoading();
			};
		}
	}
}
