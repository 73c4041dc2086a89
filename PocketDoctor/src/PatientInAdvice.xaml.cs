/*
 * Displays a hospitalised patient's orders in a list, filtered by a three-way segment control and,
 * in some modes, by a start/end date picker pair. The entity constructor works out a default date
 * window from the admission and discharge dates and starts the first load through the view model.
 * Results come back through the view model's RefreshDataEvent into RefreshHandler, which fills the
 * list or shows an error toast. Segment changes, toolbar action-sheet choices and date picks all
 * reload through GetHospAdvice, and currentType records the query shape so the date handlers can
 * repeat it with new dates.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using System.Collections.Generic;
using Ralnerex.Core;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
	public partial class PatientInAdvice : ContentPage
	{
		/// <summary>
		/// Created only by the entity constructor, so the parameterless constructor leaves it null
		/// and every handler below depends on the entity constructor having run.
		/// </summary>
		PatientDetailViewModel viewmodel;

		/// <summary>
		/// Index positions match the changeSelected cases 0, 1 and 2, which pass 0, 1 and 2 as the
		/// second GetHospAdvice argument.
		/// </summary>
		List<string> seg_list = new List<string>() { "长期", "临时", "出院" };
		SegmentControl seg_controls;
		string inHospTime = "";
		string outHospTime = "";
		PatientInEntity TagPatient;
		ToolbarItem toolBar;
		string[] useritems;

		/// <summary>
		/// Query range as yyyyMMdd strings, changed by the date pickers; the Default pair keeps the
		/// constructor's computed window and is used by initPickerDate to reset the pickers.
		/// </summary>
		string startTimeStr;
		string endTimeStr;
		string startTimeDefault;
		string endTimeDefault;

		/// <summary>
		/// Tells the date handlers which call to repeat: 0 and 1 use type 1 with "3" and "-1", 2
		/// and 3 use type 0 with "-2" and "-1", and 4 uses type 2 with "-1".
		/// </summary>
		int currentType=1;
		public PatientInAdvice()
		{
			InitializeComponent();

			// The date row stays hidden until an "全部" choice in the toolbar action sheet shows it.
			timePicker.IsVisible = false;

			seg_controls = new SegmentControl();
			seg_controls.IsVisible = true;
			seg_controls.TintColor = Color.FromHex("#1DCBF0");

			foreach (var t in seg_list)
			{
				seg_controls.AddSegment(t);
			}
			// Set before the handler is attached, so this initial selection triggers no load; the
			// entity constructor performs the first load instead.
			seg_controls.SelectedSegment = 0;
			seg_controls.SelectedSegmentChanged += (object sender, int segmentIndex) =>
			{
				changeSelected(segmentIndex);
			};
			layout_parent.Children.Add(seg_controls);
		}

		/// <summary>
		/// Chains to the parameterless constructor so the XAML controls and segment control exist
		/// before the pickers and toolbar are configured.
		/// </summary>
		public PatientInAdvice(PatientInEntity entity)
			: this()
		{
			this.TagPatient = entity;
			this.Title = entity.Name + "*" + entity.PatId + "*" + entity.BedNo;
			viewmodel = new PatientDetailViewModel("inadvice", entity);
			this.BindingContext = viewmodel;
			viewmodel.RefreshDataEvent += RefreshHandler;
			// Writes today's date into the entity itself, so every later call that passes
			// OutHosDate for this patient uses today.
			if (string.IsNullOrEmpty(TagPatient.OutHosDate))
			{
				TagPatient.OutHosDate = System.DateTime.Now.ToString("yyyyMMdd");
			}
			//住院天数达到7天的话取最近七天计算
			System.DateTime startDate = System.DateTime.ParseExact(TagPatient.InHosDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
			System.DateTime endDate = new System.DateTime();
			if (string.IsNullOrEmpty(TagPatient.OutHosDate.Trim()))
			{
				endDate = System.DateTime.ParseExact(System.DateTime.Now.ToString("yyyyMMdd"), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
			}
			else {
				endDate = System.DateTime.ParseExact(TagPatient.OutHosDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
			}

			// Both dates are parsed at midnight, so the span is whole days; a 10-day stay gives a
			// window from 7 days before the discharge date to the discharge date, while a 3-day
			// stay keeps the full admission-to-discharge range.
			System.TimeSpan ts1 = endDate - startDate;
			if ((int)ts1.TotalDays >= 7)
			{
				this.startTimeStr = endDate.AddDays(-7).ToString("yyyyMMdd");
				startTimeDefault = this.startTimeStr;
				this.endTimeStr = endDate.ToString("yyyyMMdd");
				endTimeDefault = this.endTimeStr;
			}
			else {
				this.startTimeStr = TagPatient.InHosDate;
				this.endTimeStr = TagPatient.OutHosDate;
				startTimeDefault = this.startTimeStr;
				endTimeDefault = this.endTimeStr;
			}
			pickerStart.Date = System.DateTime.ParseExact(startTimeDefault, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
			pickerEnd.Date = System.DateTime.ParseExact(endTimeDefault, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
			// The first load covers the whole stay with type 0 and "-2", matching the toolbar's
			// initial "当天" text.
			viewmodel.GetHospAdvice(TagPatient.PatId, 0, TagPatient.InHosDate, TagPatient.OutHosDate, "-2");

			listview_advice.ItemTemplate = new DataTemplate(typeof(PatientInAdviceCellView));
			// Binds to the view model's collection by name; RefreshHandler also assigns
			// ItemsSource directly once data arrives.
			listview_advice.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "patient_advicedis");

			//开始时间
			pickerStart.DateSelected += PickerStart_DateSelected;
			//结束时间
			pickerEnd.DateSelected += PickerEnd_DateSelected;

			// The button opens an action sheet whose choice sets currentType, reloads and then
			// becomes the button's text; this copy matches segment 0's toolbar but posts no usage
			// log.
			ToolbarItems.Clear();
			useritems = new string[] { "当天", "全部" };
			toolBar = new ToolbarItem
			{
				Text = "当天",
				Command = new Command(async () =>
				{
					var action = await DisplayActionSheet("选择", "取消", null, useritems);
					// DisplayActionSheet returns the cancel text or null when dismissed, and both
					// leave the current view unchanged.
					if (action != null && action != "取消")
					{

						switch (action)
						{
							case "当天":
								currentType = 2;
								timePicker.IsVisible = false;
								viewmodel.GetHospAdvice(TagPatient.PatId, 0, TagPatient.InHosDate, TagPatient.OutHosDate, "-2");
								break;
							case "全部":
								currentType = 3;
								initPickerDate();
								timePicker.IsVisible = true;
								viewmodel.GetHospAdvice(TagPatient.PatId, 0, startTimeDefault, endTimeDefault, "-1");
								break;
							default:
								break;
						}
						if (toolBar != null)
						{
							toolBar.Text = action;
						}
					}
				}),
			};
			ToolbarItems.Add(toolBar);
		}

		/// <summary>
		/// 设置时间控件的默认值
		/// </summary>
		void initPickerDate()
		{
			pickerStart.Date = System.DateTime.ParseExact(startTimeDefault, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
			pickerEnd.Date = System.DateTime.ParseExact(endTimeDefault, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Each segment rebuilds the toolbar because its action-sheet choices map to different
		/// query shapes, then loads that segment's default view and posts a usage log entry.
		/// </summary>
		async void changeSelected(int segmentIndex)
		{
			timePicker.IsVisible = false;
			switch (segmentIndex)
			{
				case 0:
					ToolbarItems.Clear();
					useritems = new string[] { "当天", "全部" };
					toolBar = new ToolbarItem
					{
						Text = "当天",
						Command = new Command(async () =>
						{
							var action = await DisplayActionSheet("选择", "取消", null, useritems);
							if (action != null && action != "取消")
							{
								switch (action)
								{
									case "当天":
										currentType = 2;
										timePicker.IsVisible = false;
										viewmodel.GetHospAdvice(TagPatient.PatId, 0, TagPatient.InHosDate, TagPatient.OutHosDate, "-2");
										break;
									case "全部":
										currentType = 3;
										initPickerDate();
										timePicker.IsVisible = true;
										viewmodel.GetHospAdvice(TagPatient.PatId, 0, startTimeDefault, endTimeDefault, "-1");
										break;
									default:
										break;
								}
								if (toolBar != null)
								{
									toolBar.Text = action;
								}
								await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－医嘱", "长期医嘱 " + action.ToString(), TagPatient.Name, TagPatient.PatId);
							}
						}),
					};
					ToolbarItems.Add(toolBar);

					currentType = 4;
					viewmodel.GetHospAdvice(TagPatient.PatId, 0, TagPatient.InHosDate, TagPatient.OutHosDate, "-2");
					await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－医嘱", "长期医嘱", TagPatient.Name, TagPatient.PatId);
					break;
				case 1:
					ToolbarItems.Clear();
					useritems = new string[] { "当天", "全部" };
					toolBar = new ToolbarItem
					{
						Text = "当天",
						Command = new Command(async () =>
						{
							var action = await DisplayActionSheet("选择", "取消", null, useritems);
							if (action != null && action != "取消")
							{

								switch (action)
								{
									case "当天":
										currentType = 0;
										timePicker.IsVisible = false;
										// The temporary "当天" view passes today's date as both ends
										// of the range, with "3" as the last argument.
										viewmodel.GetHospAdvice(TagPatient.PatId, 1, System.DateTime.Now.ToString("yyyyMMdd"), System.DateTime.Now.ToString("yyyyMMdd"), "3");
										break;
									case "全部":
										currentType = 1;
										initPickerDate();
										timePicker.IsVisible = true;
										viewmodel.GetHospAdvice(TagPatient.PatId, 1, startTimeDefault, endTimeDefault, "-1");
										break;
									default:
										break;
								}
								if (toolBar != null)
								{
									toolBar.Text = action;
								}
								await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－医嘱", "临时医嘱 " + action.ToString(), TagPatient.Name, TagPatient.PatId);
							}
						}),
					};
					ToolbarItems.Add(toolBar);
					//默认是当天的临时
					currentType = 0;
					// Segment 1 opens on today's temporary orders, matching the toolbar's initial
					// text, so currentType is set to 0 to keep the date handlers consistent.
					viewmodel.GetHospAdvice(TagPatient.PatId, 1, System.DateTime.Now.ToString("yyyyMMdd"), System.DateTime.Now.ToString("yyyyMMdd"), "3");
					await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－医嘱", "临时医嘱", TagPatient.Name, TagPatient.PatId);
					break;
				case 2:
					// The discharge segment has no toolbar and hides the date row, so its
					// currentType only matters if a picker fires later.
					ToolbarItems.Clear();
					currentType = 4;
					timePicker.IsVisible = false;
					viewmodel.GetHospAdvice(TagPatient.PatId, 2, startTimeDefault, endTimeDefault, "-1");
					await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－医嘱", "出院医嘱", TagPatient.Name, TagPatient.PatId);
					break;
				default:
					break;
			}
		}

		//开始时间更改
		void PickerStart_DateSelected(object sender, DateChangedEventArgs e)
		{
			// Only the start changes here; endTimeStr keeps its last value, which is the
			// constructor's default until the end picker is used.
			startTimeStr = pickerStart.Date.ToString("yyyyMMdd");
			switch (currentType)
			{
				case 0:
					viewmodel.GetHospAdvice(TagPatient.PatId, 1, startTimeStr, endTimeStr, "3");
					break;
				case 1:
					viewmodel.GetHospAdvice(TagPatient.PatId, 1, startTimeStr, endTimeStr, "-1");
					break;
				case 2:
					viewmodel.GetHospAdvice(TagPatient.PatId, 0, startTimeStr, endTimeStr, "-2");
					break;
				case 3:
					viewmodel.GetHospAdvice(TagPatient.PatId, 0, startTimeStr, endTimeStr, "-1");
					break;
				case 4:
					viewmodel.GetHospAdvice(TagPatient.PatId, 2, startTimeStr, endTimeStr, "-1");
					break;
				default:
					break;
			}
		}

		void PickerEnd_DateSelected(object sender, DateChangedEventArgs e)
		{
			// Mirrors the start handler: the new end is combined with the last start value and the
			// query shape recorded in currentType.
			endTimeStr = pickerEnd.Date.ToString("yyyyMMdd");
			switch (currentType)
			{
				case 0:
					viewmodel.GetHospAdvice(TagPatient.PatId, 1, startTimeStr, endTimeStr, "3");
					break;
				case 1:
					viewmodel.GetHospAdvice(TagPatient.PatId, 1, startTimeStr, endTimeStr, "-1");
					break;
				case 2:
					viewmodel.GetHospAdvice(TagPatient.PatId, 0, startTimeStr, endTimeStr, "-2");
					break;
				case 3:
					viewmodel.GetHospAdvice(TagPatient.PatId, 0, startTimeStr, endTimeStr, "-1");
					break;
				case 4:
					viewmodel.GetHospAdvice(TagPatient.PatId, 2, startTimeStr, endTimeStr, "-1");
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Runs when the view model raises RefreshDataEvent and branches on resultFlag compared
		/// with ErrorCode values; any other code is ignored without feedback.
		/// </summary>
		void RefreshHandler()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success)
			{
				// A successful but empty result leaves the list contents and height unchanged;
				// otherwise each row gets 80 units, so 5 orders give a height of 400.
				if (viewmodel.patient_advicedis.Count != 0)
				{
					//设置listview 的高度
					listview_advice.HeightRequest = viewmodel.patient_advicedis.Count * 80;
					listview_advice.ItemsSource = viewmodel.patient_advicedis;
				}
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
			{
				ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");
				// The toast is shown first, then the login page is pushed without awaiting, on top
				// of the current navigation stack.
				Navigation.PushAsync(new LoginPage());
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
			{
				ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络超时");
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
			{
				ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络异常");
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
			{
				ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常");
			}
		}

		async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			// The toast title is "操作 " plus the lowercase enum name, shown for one second;
			// DependencyService.Get resolves the platform notifier, which must be registered for
			// this call to work.
			await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, System.TimeSpan.FromSeconds(1));
		}
	}
}
