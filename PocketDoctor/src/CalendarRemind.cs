/*
 * Shows the current month as a grid of day buttons under weekday headers, with a plan list below.
 * The constructor builds the grid, then creates a CalendarRemindViewModel covering the whole month
 * and listens only to its RefreshDataEvent. Tapping a day puts the date in the title and asks the
 * view model for that day's plans through GetRemind. When the event fires, a "remindall" refresh
 * turns days that have plans blue and lists dayplan_entity; any other refresh lists
 * dayselect_plan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 日程提醒：本月日历，点击某天显示当天的计划
    /// </summary>
    public class CalendarRemind : ContentPage
    {
        CalendarRemindViewModel viewmodel;
        DateTime month;
        Label lab_title;
        ListView listview_plan;
        /// <summary>
        /// One button per day of the month, in day order, kept so refreshes can recolour them.
        /// </summary>
        List<Button> list_day = new List<Button>();

        public CalendarRemind()
        {
            this.Title = "日程提醒";
            // Normalised to the first day of the current month at midnight; the grid layout and
            // the view model's range both start from it.
            month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

            lab_title = new Label { Text = month.ToString("yyyy年MM月"), HorizontalOptions = LayoutOptions.Center };

            Grid grid_day = new Grid { ColumnSpacing = 1, RowSpacing = 1 };
            string[] weeks = { "日", "一", "二", "三", "四", "五", "六" };
            for (int i = 0; i < 7; i++)
            {
                grid_day.Children.Add(new Label { Text = weeks[i], HorizontalTextAlignment = TextAlignment.Center }, i, 0);
            }
            // DayOfWeek counts Sunday as 0, matching the weeks array that starts with 日, so the
            // offset is the column of day 1.
            int offset = (int)month.DayOfWeek;
            for (int day = 1; day <= DateTime.DaysInMonth(month.Year, month.Month); day++)
            {
                Button btn = new Button { Text = day.ToString() };
                btn.Clicked += Day_Clicked;
                list_day.Add(btn);
                // Row 0 holds the weekday labels, so weeks start at row 1; with offset 3, day 1
                // goes to column 3 row 1 and day 5 to (3+4)%7 = column 0, row (7/7)+1 = 2.
                grid_day.Children.Add(btn, (offset + day - 1) % 7, (offset + day - 1) / 7 + 1);
            }

            var template = new DataTemplate(typeof(TextCell));
            template.SetBinding(TextCell.TextProperty, "PlanName");
            template.SetBinding(TextCell.DetailProperty, new Binding("StartDate", stringFormat: "{0:yyyy-MM-dd HH:mm}"));
            listview_plan = new ListView { ItemTemplate = template, VerticalOptions = LayoutOptions.FillAndExpand };
            listview_plan.ItemTapped += (sender, e) =>
            {
                // Clears the selection so a tapped row does not stay highlighted.
                listview_plan.SelectedItem = null;
            };

            this.Content = new StackLayout { Children = { lab_title, grid_day, listview_plan } };

            // Range runs from midnight on the 1st to one second before the next month, i.e.
            // 23:59:59 on the last day.
            viewmodel = new CalendarRemindViewModel(month, month.AddMonths(1).AddSeconds(-1));
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
        }

        private void Day_Clicked(object sender, EventArgs e)
        {
            // The button text is the bare day number, such as "5", and is passed on as a string.
            string day = ((Button)sender).Text;
            lab_title.Text = month.ToString("yyyy年MM月") + day + "日";
            viewmodel.GetRemind(day);
        }

        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.RemindType == "remindall")
            {
                //有计划的日期标色
                foreach (Button btn in list_day)
                {
                    // Matches by day of month only, so a plan whose StartDate.Day is 5 marks the
                    // "5" button; only matching buttons have their colour set here.
                    if (viewmodel.list_dayplan.Any(p => p.StartDate.Day.ToString() == btn.Text))
                    {
                        btn.TextColor = TheColor.TextBlue;
                    }
                }
                listview_plan.ItemsSource = viewmodel.dayplan_entity;
            }
            else
            {
                listview_plan.ItemsSource = viewmodel.dayselect_plan;
            }
        }
    }
}
