/*
 * Shows an inpatient's medical records in three side-by-side lists: categories, kinds of record
 * within a category, and the single records of a kind. The patient constructor sets the title and
 * empty collections, then fetches the patient's records through a Refit API. In memory the results
 * are grouped into list_species (one row per category and code) and list_records (one row per
 * title), with counts summed. Each tap clears the lists below it and refills the next list from
 * the fetched data. The lowest list, or the merged progress-note entry, opens a web page, and
 * category and record taps are posted as usage logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;

using Refit;
using Acr.UserDialogs;
using XLabs.Forms;
using XLabs.Forms.Controls;

using Ralnerex.Framework;
using Ralnerex.Framework.MedRecord;

using Toasts.Forms.Plugin.Abstractions;

using Newtonsoft.Json;

namespace PocketDoctor
{
    public partial class PatientInMedicalRecord5 : ContentPage
    {
        /// <summary>
        /// Used only for its applicationService, to post usage logs.
        /// </summary>
        private PatientDetailViewModel viewmodel;
        /// <summary>
        /// The category last tapped in the first list; ShowMedicalRecord filters by it rather than
        /// by its own argument.
        /// </summary>
        MedicalRecordSpecies TagSpecies;
        PatientInEntity TagPatient;

        ObservableCollection<MedicalRecordSpecies> list_species { get; set; }
        ObservableCollection<SpRecordCategory> list_records { get; set; }
        /// <summary>
        /// Raw records as the API returned them, kept ungrouped so the third list can show every
        /// record of a kind.
        /// </summary>
        List<SpRecordCategory> list_med { get; set; }
        ObservableCollection<MedicalRecordCommon> list_records_common { get; set; }
        ObservableCollection<SpRecordCategory> list_records_common_child { get; set; }

        Ralnerex.Core.ExListView listview_case;
        Ralnerex.Core.ExListView listview_casechild;
        Ralnerex.Core.ExListView listview_casechildchild;
        /// <summary>
        /// Built once per page with the app's HTTP client; each call here also passes
        /// AppGlobal.Token.
        /// </summary>
        IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());
        public PatientInMedicalRecord5()
        {
            InitializeComponent();

        }
        public PatientInMedicalRecord5(PatientInEntity entity):this()
        {
            // The title joins name, patient id and bed number with asterisks.
            this.Title = entity.Name + "*" + entity.PatId + "*" + entity.BedNo;
            viewmodel = new PatientDetailViewModel();
            TagPatient = entity;
            list_med = new List<SpRecordCategory>();
            list_species = new ObservableCollection<MedicalRecordSpecies>();
            list_records = new ObservableCollection<SpRecordCategory>();

            list_records_common = new ObservableCollection<MedicalRecordCommon>();
            list_records_common_child = new ObservableCollection<SpRecordCategory>();

            // Passes "1" as isIncludeDate. The method is async void, so the constructor returns
            // before the data arrives and the lists appear later.
            GetInMedicalRecordInfo(entity.PatId, "1");
            
        }
        public async void GetInMedicalRecordInfo(string patId,string isIncludeDate)
        {
            try
            {
                // The loading dialog is disposed when the block ends, including when the call
                // throws.
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    var list = await patientCenterApi.GetInMedicalRecordInfo(patId, isIncludeDate, AppGlobal.Token);
                    // A null result shows nothing, while an empty list shows the no-records label.
                    if (list != null)
                    {
                        list_med = list;
                        if (list_med.Count > 0)
                        {
                            List<string> strList = new List<string>();
                            foreach (var item in list_med)
                            {
                                string _name = item.ParentName;
                                string _group = item.Code;
                                int _count = item.Count;

                                // Groups by the pair of ParentName and Code: records (A, X, count
                                // 2) and (A, X, count 3) become one category A with Count 5, while
                                // (A, Y, count 1) stays a separate row.
                                var hasParent = from c in list_species
                                                where c.ParentName == _name && c.Code == _group
                                                select c;
                                if (hasParent.Count() == 0)
                                {
                                    list_species.Add(new MedicalRecordSpecies()
                                    {
                                        ParentName = item.ParentName,
                                        CodeGroup = item.CodeGroup,
                                        Count = item.Count,
                                        FullName = item.ParentName,
                                        Title = item.Title,
                                        Code = item.Code
                                    });
                                }
                                else
                                {
                                    foreach (var c in list_species)
                                    {
                                        if (c.ParentName == _name && c.Code == _group)
                                        {
                                            c.Count = c.Count + _count;
                                        }
                                    }
                                }


                                // Keeps the first record seen for each title and adds the counts
                                // of later records with that title onto it, so the second list
                                // shows one row per title with a total.
                                if (!strList.Contains(item.Title))
                                {
                                    strList.Add(item.Title);
                                    list_records.Add(item);
                                }
                                else
                                {
                                    foreach (var c in list_records)
                                    {
                                        if (c.Title.Equals(item.Title))
                                        {
                                            c.Count = c.Count + item.Count;
                                        }
                                    }
                                }

                            }
                            // The lists are built only after both groupings are complete, because
                            // list_species becomes the first list's source as it is.
                            this.Init_bingli();
                            
                        }
                        else
                        {
                            Label label1 = new Label { Text = "无病历", FontSize = 18, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                            layout_record.Children.Add(label1);
                        }
                       
                    }

                }
            }
            catch (ApiException e)
            {
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                    // The push is not awaited, so the toast and the login page appear together.
                    this.Navigation.PushAsync(new LoginPage());
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    ShowToast(ToastNotificationType.Error, "网络超时");
                }
                else
                {
                    ShowToast(ToastNotificationType.Error, "数据获取异常");
                }
            }
            catch (System.Net.WebException e)
            {
                ShowToast(ToastNotificationType.Error, "网络异常");
                var a = e.Status;
            }
            catch (Exception e)
            {
                ShowToast(ToastNotificationType.Error, "数据获取异常");
            }

        }
        /// <summary>
        /// Builds the three lists and puts them into layout_record, replacing what was there, such
        /// as the loading state. Each list's tap handler fills the list to its right.
        /// </summary>
        private void Init_bingli()
        {
            var title = new Label { Text = "病历信息" };

            listview_case = new Ralnerex.Core.ExListView() { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.White };
            listview_case.ItemTemplate = new DataTemplate(typeof(PatientInRecordParentCellView));
            listview_case.ItemTapped += async (sender, e) =>
            {
                // Clearing both lower levels stops rows of the previous category from staying next
                // to the new one.
                list_records_common.Clear();
                list_records_common_child.Clear();

                var current = (e.Item as MedicalRecordSpecies);
                // Title is set from FullName, which grouping filled from ParentName.
                current.Title = current.FullName;
                this.TagSpecies = current;

                ShowMedicalRecord(TagSpecies);
                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－病历", current.Code+" "+current.FullName, this.TagPatient.Name, this.TagPatient.PatId);

            };
            listview_case.ItemsSource = list_species;

            listview_casechild = new Ralnerex.Core.ExListView() { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.White };
            listview_casechild.ItemTemplate = new DataTemplate(typeof(PatientInRecordChildCellView));
            listview_casechild.ItemTapped += async (sender, e) =>
            {
                list_records_common_child.Clear();

                var current = (e.Item as MedicalRecordCommon);

                // The entry that ShowMedicalRecord adds opens all progress notes merged into one
                // web page; after that the handler still goes on to ShowMedicalRecordChild for it.
                if (current.TitleSub == "合并显示病程录")
                {
                    string url = AppGlobal.Host + string.Format(AppGlobal.ViewBL5HtmlALL, this.TagPatient.PatId);
                    await this.Navigation.PushAsync(new WebViewShow(url, this.TagPatient.Name + "-病程录", "webpage"));
                }

                ShowMedicalRecordChild(current);
            };

            listview_casechildchild = new Ralnerex.Core.ExListView() { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.White };
            listview_casechildchild.ItemTemplate = new DataTemplate(typeof(PatientInRecordChildChildCellView));
            listview_casechildchild.ItemTapped += async (sender, e) =>
            {
                var current = (e.Item as SpRecordCategory);
                // The detail page is addressed by patient id and the record's MzId.
                string url = AppGlobal.Host + string.Format(AppGlobal.ViewBL5Html, this.TagPatient.PatId, current.MzId);
                await this.Navigation.PushAsync(new WebViewShow(url, this.TagPatient.Name + "-病历详情", "webpage"));
                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－病例", current.Title, this.TagPatient.Name, this.TagPatient.PatId);
            };

            // A horizontal layout puts the three levels side by side, each filling the height.
            StackLayout list_owner = new StackLayout { Spacing = 1, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand };
            list_owner.Children.Add(listview_case);
            list_owner.Children.Add(listview_casechild);
            list_owner.Children.Add(listview_casechildchild);

            layout_record.Children.Clear();
            layout_record.Children.Add(list_owner);

        }
        private void ShowMedicalRecord(MedicalRecordSpecies entity)
        {
            // Works on a snapshot of list_records and filters by TagSpecies, which the caller sets
            // just before the call, not by the entity argument.
            var list = list_records.ToList();
            string value = TagSpecies.ParentName;
            // Only the progress-note category gets the merged entry, placed first with a Count of
            // 1.
            if (value == "病程记录")
            {
                MedicalRecordCommon data = new MedicalRecordCommon();
                data.TitleSub = "合并显示病程录";
                data.Count = 1;
                list_records_common.Add(data);
            }
            foreach (var item in list)
            {
                MedicalRecordCommon data = new MedicalRecordCommon(item);
                if (item.ParentName == value)
                {
                    list_records_common.Add(data);
                }
            }
            listview_casechild.ItemsSource = list_records_common;
        }
        private void ShowMedicalRecordChild(MedicalRecordCommon entity)
        {
            var list = list_med.ToList();
            // Matches raw records by Name, so the third list gets every record of the tapped kind,
            // not the one-row-per-title grouping.
            string value = entity.Name;
            foreach (var item in list)
            {
                if (item.Name == value)
                {
                    // The same record objects come back on every tap, so this check stops the date
                    // being added twice: a title T becomes T(yyyy-MM-dd) once. A title that
                    // already holds a parenthesis never gets a date.
                    if (!item.Title.Contains("("))
                    {
                        item.Title = item.Title + "(" + item.RecordDate.ToString("yyyy-MM-dd") + ")";
                    }
                    list_records_common_child.Add(item);
                }
            }
            listview_casechildchild.ItemsSource = list_records_common_child;
        }
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // generate dynamic title
            string title = "操作 " + type.ToString().ToLower();

            // The notification stays for one second.
            await (DependencyService.Get<IToastNotificator>()).Notify(type, title, msg, new TimeSpan(0, 0, 1));
        }

    }
    public partial class PatientInRecordChildChildCellView : ViewCell
    {
        /// <summary>
        /// Cell used as the template of the third list, which shows single records of the chosen
        /// kind.
        /// </summary>
        public PatientInRecordChildChildCellView()
        {
            InitializeComponent();
        }
    }
}
