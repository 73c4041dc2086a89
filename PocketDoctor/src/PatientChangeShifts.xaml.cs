/*
 * Loads a web page in webview1 for one of the user's departments, chosen from the department list
 * stored locally for the user. The constructor reads that list and the user's saved choice and
 * picks a default department. It then adds a toolbar item labelled with that department's name;
 * tapping it opens an action sheet of department names. The first load and every later pick both
 * go through showWeb, which rebuilds the URL from the current user number, today's date and the
 * department code.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using XLabs.Forms;
using XLabs.Forms.Controls;

using Ralnerex.Core;
using Refit;

namespace PocketDoctor
{
    public partial class PatientChangeShifts : ContentPage
    {
        /// <summary>
        /// Kept so the tap handler can change the toolbar text after a new department is chosen.
        /// </summary>
        ToolbarItem barItem;
        public PatientChangeShifts ()
		{
			InitializeComponent ();

            string defaultDeptCode = "";
            string defaultDeptName = "";
            List<Ralnerex.Framework.dbUserDeptPermissions> list = new List<Ralnerex.Framework.dbUserDeptPermissions>();
            list = App.Database.GetUserDept();
            string strDept = App.Database.GetUserSelectDept(AppGlobal.CurrentUserNo);

            // Maps department code to name; when a code appears twice, the first name stays
            // because later duplicates are skipped.
            Dictionary<string, string> dicUserDept = new Dictionary<string, string>();

            if (list != null && list.Count > 0)
            {
                defaultDeptCode = list[0].DeptCode;
                defaultDeptName = list[0].DeptName;
            }

            foreach (var item in list)
            {

                if (!dicUserDept.ContainsKey(item.DeptCode))
                {
                    dicUserDept.Add(item.DeptCode, item.DeptName);
                }
            }
            // The saved choice replaces the first-entry default only if it is one of the user's
            // codes; an unknown code leaves the first entry in place.
            if (strDept.Length > 0)
            {
                if (dicUserDept.ContainsKey(strDept))
                {
                    defaultDeptCode = strDept;
                    defaultDeptName = dicUserDept[strDept];
                }
            }

            this.ToolbarItems.Clear();
            string[] useritems = new string[ list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                useritems[i] = list[i].DeptName;
            }

            var toolbarItem = new ToolbarItem()
            {
                Text = defaultDeptName,
                Command = new Command(async () =>
                {
                    // Tapping cancel returns its own label, and dismissing can return null; both
                    // leave the department and page unchanged.
                    string actionSheetSelect = await this.DisplayActionSheet("选择科室", "取消", null, useritems);
                    if (actionSheetSelect != null)
                    {
                        if (actionSheetSelect != "取消")
                        {
                            // Finds the code by its display name; if two codes share a name, the
                            // last one enumerated wins.
                            foreach (var item in dicUserDept)
                            {
                                if (item.Value == actionSheetSelect)
                                {
                                    defaultDeptCode = item.Key;
                                }
                            }

                            defaultDeptName = actionSheetSelect;
                            if (barItem != null)
                            {
                                barItem.Text = actionSheetSelect;
                            }

                            showWeb(defaultDeptCode);
                        }
                    }
                })
            };
            this.barItem = toolbarItem;
            this.ToolbarItems.Add(barItem);

            showWeb(defaultDeptCode);

        }
        private void showWeb(string deptCode)
        {
            // Today's date as eight digits, year first, becomes the second template argument after
            // the user number and before the department code.
            string visitDate = DateTime.Now.ToString("yyyyMMdd");

            string url = AppGlobal.Host + string.Format(AppGlobal.PatientChangeShifts, AppGlobal.CurrentUserNo, visitDate, deptCode);
            webview1.Token = AppGlobal.Token;
            webview1.Url = url;
            webview1.Source = url;
        }
    }
}
