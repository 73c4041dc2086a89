/*
 * Login screen that checks the entered name and password, posts a password grant with a device
 * client key to the OAuth endpoint, and on success stores the token and the user's permissions
 * locally. A server reply that asks for a verification code reveals an extra entry field, whose
 * text is sent on the next attempt. After a successful login, a password that fails the complexity
 * pattern leads to a modal reset page instead of popping back. The login handler ends by posting a
 * usage log entry with the entered name.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Newtonsoft.Json;
using Refit;
using XLabs.Platform.Services.Media;
using Media.Plugin;
using Ralnerex.Framework;
using Connectivity.Plugin;
using Ralnerex.Core;
using Toasts.Forms.Plugin.Abstractions;
using System.Reactive.Linq;
using Acr.Settings;
using Acr.UserDialogs;
using Ralnerex.Framework.Entity.Authority;
using System.Text.RegularExpressions;


namespace PocketDoctor
{
	public partial class LoginPage : ContentPage
	{
		/// <summary>
		/// Created in the constructor but added to validLayout only when the server asks for a
		/// verification code.
		/// </summary>
		Entry validcodeEntry;

		// api客户端
		IOAuth20Api loginapi = RestService.For<IOAuth20Api>(AppGlobal.GetHttpclient());

		/// <summary>
		/// Device identifier from the platform IClientId service; login falls back to a fixed
		/// literal when it is empty.
		/// </summary>
		string ClientKey = "";
		/// <summary>
		/// Settings key whose presence decides whether the push token is sent.
		/// </summary>
		string pushkey = "pushkey";

		ApplicationService applicationService = new ApplicationService();

		public LoginPage()
		{
			InitializeComponent();
			// Keeps the verification field hidden until needed; the layout is emptied here and
			// again after the entry is created.
			if (validLayout.Children.Count != 0)
			{
				validLayout.Children.Clear();
			}

			img_logo.Source = Device.OnPlatform(ImageSource.FromFile("wd_morentouxiang_icon.png"),
				ImageSource.FromFile("wd_morentouxiang_icon.png"),
				ImageSource.FromFile("wd_morentouxiang_icon.png"));
			loginBtn.WidthRequest = entName.Width;

			ClientKey = DependencyService.Get<IClientId>().GetId();

			validcodeEntry = new Entry { Placeholder = "验证码" };
			validLayout.Children.Clear();

			forgetPwdBtn.Clicked += ForgetPwdBtn_Clicked;

			// Restores the name saved by the last successful login, or empty when none was saved.
			entName.Text = Settings.Local.Get("username", "").ToString();
		}

		async void ForgetPwdBtn_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new ForgetPwd("找回密码"));
			await applicationService.PostModuleUseLog("我的－登录", "忘记密码", "", "");
		}


		async void login_click(object sender, EventArgs args)
		{
			string name = entName.Text;
			string pwd = entPwd.Text;
			if (string.IsNullOrEmpty(name))
			{
				ShowToast(ToastNotificationType.Warning, "用户名不能为空");
			}
			else if (string.IsNullOrEmpty(pwd))
			{
				ShowToast(ToastNotificationType.Warning, "密码不能为空");
			}
			else if (!AppGlobal.IsContectedNet)
			{
				ShowToast(ToastNotificationType.Error,"网络未连接,请设置网络");
			}
			else
			{
				using (UserDialogs.Instance.Loading("登录中"))
				{
					string _validCode = validcodeEntry.Text;
					if (_validCode == null)
					{
						_validCode = "";
					}
					if (string.IsNullOrEmpty(ClientKey))
					{
						ClientKey = "111111";
					}

					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("grant_type", "password");
					data.Add("username", name);
					data.Add("password", pwd);
					data.Add("clientkey", ClientKey);
					data.Add("validcode", _validCode);
					// The push token is added only when the push plugin instance exists and the
					// local settings contain the pushkey entry; otherwise the field is left out.
					if (CrossPushNotification.Current != null && Settings.Local.List != null && Settings.Local.List.ContainsKey(pushkey))
					{
						data.Add("pushtoken", CrossPushNotification.Current.Token);
					}
					data.Add("devtype", AppGlobal.DeviceType);

					try
					{
						TokenModel result = await loginapi.Login(data);

						//登录失败
						if (!string.IsNullOrEmpty(result.error_description))
						{
							// The value "validcode" acts as a signal, not as a message: it reveals
							// the code field so the next tap sends its text.
							if (result.error_description.Equals("validcode"))
							{
								DisplayAlert("安全信息", "帐号存在风险，请查看微信企业号中安全验证码", "确定");
								validLayout.Children.Add(validcodeEntry);
							}
							else
							{
								DisplayAlert("登录失败", result.error_description, "确定");
							}
						}
						else
						{
							App.Database.SaveToken(result);

							// Stored with the "Bearer " prefix, and ConsultationViewModel passes
							// AppGlobal.Token to its API calls unchanged.
							AppGlobal.Token = ("Bearer " + result.access_token);
							AppGlobal.LoginStatus = true;

							//清除权限表相关数据
							App.Database.ClearAuthority();

							// Permissions arrive as JSON inside result.para; when it is empty, the
							// authority data stays cleared and nothing new is saved.
							if (!string.IsNullOrEmpty(result.para))
							{
								var userPermissions = JsonConvert.DeserializeObject<dbApiMessage<UserPermissions>>(result.para);
								if (userPermissions != null)
								{
									App.Database.SaveUserInfo(userPermissions.Result.Employee.ParseUserInfo());

									Settings.Local.Set("username", name);

									foreach (var item in userPermissions.Result.moudle)
									{
										App.Database.SaveUserModule(item.ParseUserModule());

										// Runs once per module, before the department list is
										// saved after this loop, so the only department rows left
										// are those from DeptPermissions.
										App.Database.ClearUserDept();

										foreach (var menu in item.Menus)
										{
											App.Database.SaveUserMenu(menu.ParseUserMenu());
										}
									}


									var listUserDeptPermissions = userPermissions.Result.DeptPermissions;
									if (listUserDeptPermissions != null)
									{
										foreach (var deptitem in listUserDeptPermissions)
										{
											App.Database.SaveUserDept(deptitem.ParseUserDeptPermissions());
										}
									}
								}
							}

							ShowToast(ToastNotificationType.Success, "登录成功"); 

							/*20150815 新加需求：控制密码简便*/
							var regexInfo = Regex.Match(pwd, @"^(?![0-9]+$)(?![a-z]+$)(?![A-Z]+$)(?!([^(0-9a-zA-Z)]|[\(\)])+$)([^(0-9a-zA-Z)]|[\(\)]|[a-z]|[A-Z]|[0-9]){8,16}$");
							// The pattern accepts 8 to 16 characters that are not all digits, all
							// lowercase, all uppercase or all symbols, so abcd1234 passes while
							// abcdefgh or 12345678 fails; on failure needChangePassword is set to
							// 1 and the reset page opens modally.
							if (!regexInfo.Success)
							{
								Settings.Local.Set("needChangePassword", "1");
								//修改密码
								await Navigation.PushModalAsync(new ForgetPwd("重置密码"));
							}
							else
							{
								Settings.Local.Set("needChangePassword", "0");
								await Navigation.PopAsync();
							}
						}

					}
					catch (Exception e)
					{
						DisplayAlert("登录失败", e.Message, "确定");
					}
				}
			}

			// Runs after every branch above, validation failures included, and reads entName.Text
			// again.
			await applicationService.PostModuleUseLog("我的－登录", "登录", entName.Text.ToString(), "");
		}

		private void loginWX_click(object sender, EventArgs args)
		{
			DependencyService.Get<IWeiXinService>().WeiXinLogin();
		}

		private void cancel_click(object sender, EventArgs args)
		{
			// Clears both credential fields; the verification field and saved settings are left as
			// they are.
			entName.Text = "";
			entPwd.Text = "";
		}

		/// <summary>
		/// Shows a one-second toast with the same title format as ConsultationViewModel.ShowToast.
		/// </summary>
		private async void ShowToast(ToastNotificationType type, string msg)
		{
			await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
		}
	}
}
