/*
 * Keeps a doctor's day plans and picks out the reminders for one day of the month.
 * GetDayPlanRemind fetches plans over a date range into list_dayplan and dayplan_entity, and
 * GetRemind later filters list_dayplan into dayselect_plan. Both methods set RemindType and then
 * raise RefreshDataEvent, so a listener can read RemindType to tell which collection it should
 * show.
 */
using System;
using Ralnerex.Framework;
using Refit;
using System.Reactive.Linq;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Acr.UserDialogs;


namespace PocketDoctor
{
    public class CalendarRemindViewModel
    {
        public delegate void RefreshDataDelegate();
        public event RefreshDataDelegate RefreshDataEvent;
        /// <summary>
        /// Plain copy of the loaded plans that GetRemind filters from; dayplan_entity holds the
        /// same plans for binding.
        /// </summary>
        public List<DayPlanEntity> list_dayplan;
        public ObservableCollection<DayPlanEntity> dayplan_entity { get; set; }
        public ObservableCollection<DayPlanEntity> dayselect_plan { get; set; }
        public string RemindType;

        public CalendarRemindViewModel(DateTime st,DateTime et)
        {
            dayplan_entity = new ObservableCollection<DayPlanEntity>();
            dayselect_plan = new ObservableCollection<DayPlanEntity>();
            list_dayplan = new List<DayPlanEntity>();
            GetDayPlanRemind(st, et);
        }

        private async void GetDayPlanRemind(DateTime st, DateTime et)
        {
            RemindType = "remindall";
            // The using block disposes the loading dialog only after the await has finished and
            // the event handlers have run.
            using (UserDialogs.Instance.Loading("加载中"))
            {
                try
                {
                    var result = await RestService.For<IDayPlanApi>(AppGlobal.GetHttpclient()).GetDayPlans(st, et, AppGlobal.Token);
                    // The event is raised only when the response and its Result are both non-null.
                    if (result != null && result.Result != null)
                    {
                        foreach (DayPlanEntity plan in result.Result)
                        {
                            list_dayplan.Add(plan);
                            dayplan_entity.Add(plan);
                        }
                        RefreshDataEvent();
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast(ApiResultFlag.Of(ex) == 1 ? "用户未登录或授权过期" : "数据获取异常");
                }
            }
        }

        public void GetRemind(string date)
        {
            RemindType = "remindselect";
            // Clearing first means that repeated day selections replace the previous matches
            // rather than adding to them.
            dayselect_plan.Clear();
            foreach (DayPlanEntity plan in list_dayplan)
            {
                // Only the day of the month is compared, so plans on day 5 of any month in the
                // loaded range match "5". "05" never matches, because Day.ToString() has no
                // leading zero.
                if (plan.StartDate.Day.ToString().Equals(date))
                {
                    dayselect_plan.Add(plan);
                }
            }
            RefreshDataEvent();
        }
    }
}
