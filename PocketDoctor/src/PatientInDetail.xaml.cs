/*
 * Shows one inpatient's detail page. The entity passed to the constructor fills the header labels
 * at once. The view model later raises RefreshDataEvent, and RefreshHandler then fills in the
 * contact, allergy and cost details and the latest vital signs. A toolbar item follows or
 * unfollows the patient. Taps on the vital-sign circles open a sign page, and the function buttons
 * are routed by their label text to record, order, report, nursing and chart pages, some of them
 * shown as web views. Most actions post a usage log through the view model. Only the entity
 * constructor sets TagPatient and viewmodel, which the handlers rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Refit;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using ImageButton = XLabs.Forms.Controls.ImageButton;
using Ralnerex.Core.Json;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Acr.UserDialogs;


namespace PocketDoctor
{
    public partial class PatientInDetail : ContentPage
    {

        /// <summary>
        /// Refit client built on the app's shared HttpClient; grid_Click uses it only to ask which
        /// medical-record version the patient has.
        /// </summary>
        IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient()); 
        private ToolbarItem bar_fav;
        /// <summary>
        /// Guard flag for the follow toggle: it is cleared while the add or delete request is in
        /// flight, so a second tap is ignored until the request returns.
        /// </summary>
        private bool bar_fav_IsEnabled = true;
        private bool visitbtn_IsEnabled = true;
        PatientDetailViewModel viewmodel;
        private PatientInEntity TagPatient;
        private String PatientPhone = "";

        /// <summary>
        /// One recognizer shared by the pulse, breath, pressure and weight circles;
        /// CirclrTagGesture_Tapped tells them apart by sender.
        /// </summary>
        TapGestureRecognizer circlrTagGesture = new TapGestureRecognizer();
        Dictionary<string, string> lastSign = new Dictionary<string, string>();
        /// <summary>
        /// Starts as an empty object and is replaced by the view model's data in RefreshHandler,
        /// possibly with null; the phone tap handler checks for both cases.
        /// </summary>
        ApiPatientHospAddInfo hospAddInfo = new ApiPatientHospAddInfo();

        public PatientInDetail()
        {
            InitializeComponent();

            ToolbarItem tp = new ToolbarItem();
            tp.Text = "预约";
            tp.Command = new Command(() =>
            {
            });
        }
        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before any named
        /// control below is touched.
        /// </summary>
        public PatientInDetail(PatientInEntity entity) : this()
        {
            this.BindingContext = viewmodel;
            this.Title = entity.Name;
            viewmodel = new PatientDetailViewModel("zy", entity);
            // RefreshHandler is the single callback for every load the view model finishes; it
            // reads refreshType to know which data arrived.
            viewmodel.RefreshDataEvent += new PatientDetailViewModel.RefreshDataDelegate(RefreshHandler);
            TagPatient = entity;


            TapGestureRecognizer tap2 = new TapGestureRecognizer();
            this.favorImage.GestureRecognizers.Add(tap2);
            image_tel.GestureRecognizers.Add(tap2);
            // The same recognizer sits on favorImage and image_tel, but only taps whose sender is
            // image_tel do anything here.
            tap2.Tapped +=async (sender, e) =>
            {
                if (sender == image_tel)
                {
                    if (hospAddInfo != null && !string.IsNullOrEmpty(hospAddInfo.Phone))
                    {
                        //拨打电话
                        if (await DisplayAlert("拨打电话", hospAddInfo.Phone, "确定", "取消"))
                        {
                            AppGlobal.Dev.PhoneService.DialNumber(hospAddInfo.Phone);
                        }
                    }
                    else {

                        UserDialogs.Instance.Toast("无联系电话",1);
                    }
                    // The call is logged whether or not a number existed or the user confirmed.
                    await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情", "拨打电话", entity.Name, entity.PatId);

                }
            };

            // Any locally stored favorite with the same clinic number counts, so one match is
            // enough to start the toolbar in the "取消关注" state.
            var found = (from c in App.Database.GetPatientFavor() where c.ClinicNo == entity.ClinicNo select c).ToList().Count;

             bar_fav = new ToolbarItem();
            // The toolbar text doubles as the follow state: the command below reads it to decide
            // between adding and deleting.
            bar_fav.Text = found > 0 ? "取消关注" : "关注";

            this.ToolbarItems.Add(bar_fav);
            bar_fav.Command = new Command(async () =>
            {
                if (TagPatient != null && bar_fav_IsEnabled)
                {
                    bar_fav_IsEnabled = false;
                    // A nonzero result from the view model call is taken as success; on zero, a
                    // toast is shown and the label keeps its old state.
                    if (bar_fav.Text == "关注")
                    {

                        PatientFavor patientFavor = new PatientFavor(TagPatient);
                        var result = await viewmodel.AttentionPatientAdd(patientFavor);
                        if (result!= 0)
                        {
                            // Logged before the label flips, so the log records the action just
                            // performed ("关注" here).
                            await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情", bar_fav.Text.ToString(), entity.Name, entity.PatId);
                            bar_fav.Text = "取消关注";
                        }
                        else {
                            ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "关注失败");
                        }

                        bar_fav_IsEnabled = true;

                    }
                    else
                    {

                        PatientFavor patientFavord = new PatientFavor(TagPatient);
                        var result = await viewmodel.AttentionPatientdelete(patientFavord);
                        if (result != 0)
                        {
                            // On successful unfollow, the local favorite record is also removed,
                            // so the count check at construction will not find it next time.
                            App.Database.RemovePatientFavor(patientFavord.ParseTodb());
                            await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情", bar_fav.Text.ToString(), entity.Name, entity.PatId);
                            bar_fav.Text = "关注";
                        }
                        else {
                            ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "取消失败");
                        }
                        bar_fav_IsEnabled = true;

                    }


                }
            });

            lab_Name.Text = entity.Name;
            lab_SexAndAge.Text = entity.Sex + "  " + entity.Age;
            // entity.Sex must not be null here, since Equals is called on it.
            if (entity.Sex.Equals("女"))
            {

                lab_Name.TextColor = TheColor.WomenColor;
            }


            careLevelSource.Source = entity.LevelSource;

            lab_DeptName.Text = "科室: " + entity.DeptName;
            lab_CareName.Text = "护理: " + entity.CareName;
            // These labels get only their captions now; RefreshHandler appends the values when the
            // "addmessage" data arrives.
            lab_AllergyValue.Text = "过敏信息: " ;
            lab_Symp.Text = "诊断: " + entity.Diagnosis;
            lab_divisionName.Text = "病区: " + entity.DivisionName;
            lab_InHosDate.Text = "入院时间: " + entity.InHosDateS;
            lab_ClinicNo.Text = " 门诊号: " + entity.ClinicNo;
            lab_PadId.Text = "住院号: " + entity.PatId;
            lab_BedNum.Text = "床位号: " + entity.BedNo;
            lab_Contacts.Text = "监护人: " ;
            lab_ContactsTel.Text = "电    话: ";
            lab_Address.Text = "地    址: ";
            lab_Healthcare.Text = "已用金额: ";

            // All six buttons share one handler that switches on the button's current Text, so
            // changing a button's text changes where it leads.
            btn_Temp.Clicked += grid_Click;
            btn_Advice.Clicked += grid_Click;
            btn_Case.Clicked += grid_Click;
            btn_Report.Clicked += grid_Click;
            btn_Nurse.Clicked += grid_Click;
            btn_Memo.Clicked += grid_Click;



            // tempCircle gets its own recognizer, but it feeds the same handler as the shared one
            // below.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += CirclrTagGesture_Tapped;
            ShapeView tp = new ShapeView
            {
                HeightRequest = 110,
                WidthRequest = 110,
                Color = Color.Red
            };
            tp.GestureRecognizers.Add(tap);
            tempCircle.GestureRecognizers.Add(tap);
            pluseCircle.GestureRecognizers.Add(circlrTagGesture);
            breathCircle.GestureRecognizers.Add(circlrTagGesture);
            pressureCircle.GestureRecognizers.Add(circlrTagGesture);
            weightCircle.GestureRecognizers.Add(circlrTagGesture);
            circlrTagGesture.Tapped += CirclrTagGesture_Tapped;

            // For this department the vital-sign circles are hidden, and two buttons are relabeled
            // so that grid_Click routes them to the "检查" and "检验" cases.
            if (entity.DeptCode == "1250200")
            {
                //急诊科病人
                this.CircleView.IsVisible = false;
                this.btn_Temp.Text = "检查";
                this.btn_Report.Text = "检验";
            }

        }

        /// <summary>
        /// Maps the tapped circle to its sign name. Any other sender, such as the ShapeView built
        /// in the constructor, yields null and nothing opens.
        /// </summary>
        private async void CirclrTagGesture_Tapped(object sender, EventArgs e)
        {
            string type = sender == tempCircle ? "体温" : sender == pluseCircle ? "脉搏" : sender == breathCircle ? "呼吸"
                : sender == pressureCircle ? "血压" : sender == weightCircle ? "体重" : null;
            if (type != null)
            {
                await this.Navigation.PushAsync(new PatientInSign(type, TagPatient));
            }
        }


        /// <summary>
        /// The sender must be an XLabs ImageButton. Text that matches no case opens nothing, but
        /// the usage log at the end is still posted.
        /// </summary>
        private async void grid_Click(object sender, EventArgs args)
        {

            var text = (((ImageButton)sender).Text);

            // Minimal outpatient-style entity, with only name and clinic number, for the pages
            // that expect a PatientOutEntity.
            PatientOutEntity TagPatientout = new PatientOutEntity
            {
                Name = TagPatient.Name,
                ClinicNo = TagPatient.ClinicNo,
            };

            switch (text)
            {
                case "体温单(旧)":
                    await this.Navigation.PushAsync(new PatientInTemperaOcc(TagPatient));
                    break;

                case "医嘱":
                // Orders for that department open the outpatient recipe page with the "cf" mode;
                // all others open the inpatient order page.
                if (TagPatient.DeptCode == "1250200")
                    {
                        await this.Navigation.PushAsync(new PatientOutRecipe(TagPatientout, "cf"));
                }
                else {

                        await this.Navigation.PushAsync(new PatientInAdvice(TagPatient)); 

                    }
                    break;
                case "病历":
                        // Asks the server for the record version. If its text contains "五", the
                        // version-5 record page is used; otherwise the older page is used.
                        var vt = await patientCenterApi.GetBLVersion(TagPatient.PatId,AppGlobal.Token);
                        if (vt.ToString().Contains("五")) {
                            await this.Navigation.PushAsync(new PatientInMedicalRecord5(TagPatient));
                        }
                        else
                        { 
                            await this.Navigation.PushAsync(new PatientInMedicalRecord(TagPatient));
                        }
                    break;
                case "报告":
                    await this.Navigation.PushAsync(new PatientInReport(TagPatient));
                    break;

                case "检验":
                    await this.Navigation.PushAsync(new PatientOutObservation(TagPatientout,"jy",""));
                    break;

                case "检查":
                    await this.Navigation.PushAsync(new PatientOutObservation(TagPatientout,"jc", ""));
                    break;

                case "护理(旧)":
                    await this.Navigation.PushAsync(new PatientInNurse(TagPatient));
                    break;

                case "护理":
                    // The type segment of the nursing URL switches to "emergencyNursing" for the
                    // same department code.
                    string type = "patientinfo";
                    if (TagPatient.DeptCode == "1250200") {
                        type = "emergencyNursing";
                    }
                    // The format fills its placeholders in this order: type, division code,
                    // medical id, admission number, patient id.
                    var path = AppGlobal.Host + string.Format(AppGlobal.YhhlUrl, type, TagPatient.DivisionCode,TagPatient.MedicalId, TagPatient.InNum, TagPatient.PatId);

                    await this.Navigation.PushAsync(new WebViewShow(path, "护理文书", "webpage", true));
                    break;

                case "体温单":
                      var  path1 = "";
                    // The chart URL differs by department: one form takes clinic number and
                    // admission number, the other takes patient id, admission number and medical
                    // id.
                    if (TagPatient.DeptCode == "1250200")
                    {
                        path1 = AppGlobal.Host + string.Format(AppGlobal.YhJzTwd, TagPatient.ClinicNo,TagPatient.InNum);
                    }
                    else
                    {
                        path1 = AppGlobal.Host + string.Format(AppGlobal.Yhtwd, TagPatient.PatId, TagPatient.InNum, TagPatient.MedicalId);
                    }
                    await this.Navigation.PushAsync(new WebViewShow(path1, "体温单", "webpage",true));
                    break;

                case "多媒体便签":
                    await this.Navigation.PushAsync(new PatientInMemo(text.ToString(),TagPatient));
                    break;


            }

            // Runs after the navigation await, so the log is posted once the new page has been
            // pushed.
            await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情",text.ToString(),TagPatient.Name,TagPatient.PatId);


        }



        private void RefreshHandler()
        {
            // Only a success flag updates labels; the other flags map to a toast, and any flag not
            // listed is ignored silently.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {

                switch (viewmodel.refreshType)
                {
                    case "addmessage":
                        hospAddInfo = viewmodel.hospaddinfo;
                        if (hospAddInfo != null)
                        {
                           lab_AllergyValue.Text = "过敏信息: " + hospAddInfo.AllergyValue;
                            lab_Healthcare.Text = "已用金额: " + hospAddInfo.UsedAmount+"元";
                            lab_Contacts.Text = "监护人: " + hospAddInfo.Guarder;
                            lab_ContactsTel.Text = "电   话: " + hospAddInfo.Phone;
                            // The phone number is kept here as well as in hospAddInfo.
                            PatientPhone = hospAddInfo.Phone;
                            lab_Address.Text = "地   址: " + hospAddInfo.Address;

                        }

                        break;

                    case "lastmessage":
                        lastSign = viewmodel.lastSignDic;

                        // An empty dictionary leaves every sign label unchanged.
                        if (lastSign.Count != 0)
                        {
                            foreach (var item in lastSign)
                            {
                                switch (item.Key)
                                {
                                    case "体温":
                                        last_temp.Text = item.Value;
                                        break;

                                    // A retaken temperature writes the same label as "体温", so
                                    // whichever of the two keys comes later in enumeration is
                                    // shown.
                                    case "复测温度":
                                        last_temp.Text = item.Value;
                                        break;

                                    case "脉搏":
                                        last_pluse.Text = item.Value;
                                        break;

                                    case "呼吸":
                                        last_breath.Text = item.Value;
                                        break;
                                    case "血压":
                                        string[] arrBp = new string[] { };
                                        // Blood pressure can hold several readings separated by
                                        // commas; each is put on its own line in the label.
                                        arrBp = item.Value.Split(',');
                                        foreach (string str in arrBp)
                                        {

                                            // Each piece is compared by value with the final
                                            // piece. Pieces that match get no trailing line break;
                                            // e.g. "120/80,110/70" becomes "120/80\n110/70".
                                            if (str.Equals(arrBp[arrBp.Length - 1]))
                                            {
                                                last_pressure.Text += str;
                                                
                                            }
                                            else
                                            {
                                                last_pressure.Text += str + "\n";
                                            }


                                        }
                                        break;

                                    case "体重":
                                        last_weight.Text = item.Value;
                                        break;


                                }
                            }


                        }

                        break;
                }
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");

                // Opens the login page without awaiting the navigation.
                this.Navigation.PushAsync(new LoginPage());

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

        /// <summary>
        /// The toast title is built from the notification type name; for example, Info gives "操作
        /// info". The toast shows for one second.
        /// </summary>
        private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
        {

            await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, string.Format("操作 {0}", type.ToString().ToLower()), msg, TimeSpan.FromSeconds(1));

        }


    }
}
