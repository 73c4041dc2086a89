/*
 * Loads and holds a doctor's patient lists for one screen mode (inpatients, outpatient clinic
 * visits or appointments). It calls a Refit-generated REST client and wraps each returned row in
 * an entity inside an ObservableCollection property. The constructor reads the signed-in user from
 * the local database, creates only the chosen mode's collections and, for inpatient and
 * appointment modes, starts the first load. The async void loaders report through the shared
 * resultFlag and raise RefreshDataEvent when they end, while the LoadNext methods return a bool
 * and raise no event. Page counters and a running row count are shared by first loads, refreshes
 * and next-page calls, so each either resets or advances them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Newtonsoft.Json;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Acr.UserDialogs;
using Refit;
using Akavache;

namespace PocketDoctor
{
    /// <summary>
    /// One instance serves the mode named at construction. Methods that work on another mode's
    /// collections need those collections, and the constructor creates them only for its own mode.
    /// </summary>
    public class PatientCenterViewModel
    {

        /// <summary>
        /// Number of extra inpatient pages shown. Each LoadNextPage("inh") raises it by one and
        /// widens the visible slice by ten rows. Neither GetPatients nor RefreshCurrent resets it.
        /// </summary>
        private int currentInPage = 0;
        /// <summary>
        /// Rows copied into patients_hosp by the latest LoadNextPage("inh"), which zeroes it before
        /// refilling.
        /// </summary>
        private int currentInCount = 0;

        /// <summary>
        /// Last clinic page requested, starting at 0 for a first load or refresh. A next-page call
        /// raises it before the request and lowers it again on every failure or null result, so a
        /// retry asks for the same page.
        /// </summary>
        private int currentOutPage = 0;
        /// <summary>
        /// Running count of clinic rows added since the last reset. Its value modulo 4 picks the
        /// row color from colorlist, so the color pattern carries on across pages. Example: after a
        /// 20-row first page the count is 20, so page 1's first row gets 20 % 4 = 0, colorlist[0].
        /// </summary>
        private int currentOutCount = 0;

        /// <summary>
        /// Last appointment page fetched through LoadNextPage. The constructor's first load sends
        /// page "0" without touching it, so the first next-page call asks for page 1.
        /// </summary>
        private int currentAppointPage = 0;

        /// <summary>
        /// para_departId is filled by the constructor from the user's DepartId.
        /// </summary>
        public string para_departId { get; set; }
        public string para_page { get; set; }
        public string para_pageindex { get; set; }

        /// <summary>
        /// Earliest and latest appointment dates seen, held as yyyy/MM/dd strings. The constructor
        /// seeds both with today, and GetAppointment widens them per row.
        /// </summary>
        public string minAppointDate { get; set; }
        public string maxAppointDate { get; set; }

        /// <summary>
        /// Only stores the flag for callers. The backing field starts true.
        /// </summary>
        public bool NeedLoadMore
        {
            get{ return needLoadMore; }
            set { needLoadMore = value; }
        }

        private bool needLoadMore = true;
        /// <summary>
        /// Lets the view learn that an async void load has ended, since those loads cannot be
        /// awaited. The event is invoked directly without a null check, so a handler must be
        /// attached before a load reaches its finally block.
        /// </summary>
        public delegate void RefreshDataDelegate();
        public event RefreshDataDelegate RefreshDataEvent;

        /// <summary>
        /// Built by a field initializer, which runs before the constructor body, so the
        /// constructor's first load can use it. RestService.For generates the IPatientCenterApi
        /// implementation over the HttpClient from AppGlobal.GetHttpclient.
        /// </summary>
        IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());

        /// <summary>
        /// Inpatients the view shows. GetPatients and RefreshCurrent replace it with a new
        /// collection copied from patientsin_all, while LoadNextPage("inh") clears and refills the
        /// current instance. A binding to an earlier instance must re-read the property to see a
        /// replacement.
        /// </summary>
        public ObservableCollection<PatientInEntity> patients_hosp { get; set; }
        /// <summary>
        /// Every inpatient kept from the last fetch. LoadNextPage("inh") can then slice
        /// patients_hosp from it without a new request.
        /// </summary>
        ObservableCollection<PatientInEntity> patientsin_all { get; set; }

        /// <summary>
        /// Status codes sent to the clinic API, assigned "2" and "3" in the constructor.
        /// GetClinicPatients tests its clin_status argument against the same literals.
        /// </summary>
        public string clic_not { get; set; }
        public String clic_yet { get; set; }
        /// <summary>
        /// Set from userInfo.Code and sent as the doctor argument of every fetch after
        /// construction.
        /// </summary>
        public String ysdm { get; set; }

        /// <summary>
        /// Today as yyyyMMdd, computed once in the constructor. Every clinic next-page call and
        /// refresh sends this value, and nothing later recomputes it.
        /// </summary>
        public string currentTime { get; set; }

        //用户信息
        public List<dbUserInfo> UserInfo { get; set; }
        //用户信息
        public dbUserInfo userInfo { get; set; }

        /// <summary>
        /// Outcome of the latest request, stored as an int-cast ErrorCode. Each loader resets it to
        /// success on entry and overwrites it in its catch blocks. Callers read it after
        /// RefreshDataEvent fires or after a LoadNext call returns.
        /// </summary>
        public int resultFlag { get; set; }

        /// <summary>
        /// Tag for the list being shown: patientin, patientoutn, patientouty or appoint. It stays
        /// empty in "out" mode until a clinic loader assigns it.
        /// </summary>
        public String patientType = "";

        /// <summary>
        /// Four row colors that clinic loaders cycle through by currentOutCount % 4.
        /// </summary>
        public Color[] colorlist = new Color[] { Color.FromHex("#F4C448"), Color.FromHex("#FF7841"), Color.FromHex("#12C0B4"),Color.FromHex("#3798CF") };

        public ObservableCollection<PatientOutEntity> patientout_yent { get; set; }
        public ObservableCollection<PatientOutEntity> patientout_nent { get; set; }
        /// <summary>
        /// patientout_ent is the clinic list that every clinic loader and next-page call fills.
        /// </summary>
        public ObservableCollection<PatientOutEntity> patientout_ent { get; set; }
        /// <summary>
        /// Filled by GetAppointment and extended by LoadNextPage("appoint").
        /// </summary>
        public ObservableCollection<AppointmentEntity> patients_appoint { get; set; }

        public ApplicationService applicationService = new ApplicationService();

        /// <summary>
        /// _type picks the mode. "hosp" loads inpatients for deptcode, and "appoint" loads the
        /// first appointment page. "out" only creates the clinic collections and leaves loading to
        /// GetClinicPatients or RefreshOutCurrent. Any other value creates no collections; deptname
        /// is not read here.
        /// </summary>
        public PatientCenterViewModel(string _type, string deptcode, string deptname)
        {
            this.UserInfo = App.Database.GetUserInfo();
            // GetUserInfo must return at least one row, and the first is taken as the signed-in
            // user. Indexing an empty list throws here, before any field below is set.
            this.userInfo = UserInfo[0];

            
            // Fixed for the life of the instance. See currentTime.
            currentTime = System.DateTime.Now.ToString("yyyyMMdd");
            para_departId = userInfo.DepartId.ToString();

            clic_not = "2";//未就诊
            clic_yet = "3";//已就诊

            // Starts as success so a reader sees no error before the first load ends.
            resultFlag = (int)ErrorCode.success;

            ysdm = userInfo.Code;
            switch (_type)
            {
                case "hosp":
                    patientsin_all = new ObservableCollection<PatientInEntity>();
                    patients_hosp = new ObservableCollection<PatientInEntity>();
                    patientType = "patientin";
                    // Sends an empty division and starts the async void load without awaiting it.
                    // The constructor therefore returns before data arrives, and completion is
                    // signalled through RefreshDataEvent.
                    GetPatients(ysdm, deptcode, "");
                    break;
                // Clinic mode starts no request, so patientType stays empty until a clinic loader
                // runs.
                case "out":
                    patientout_yent = new ObservableCollection<PatientOutEntity>();
                    patientout_nent = new ObservableCollection<PatientOutEntity>();
                    patientout_ent = new ObservableCollection<PatientOutEntity>();
                    break;
                case "appoint":
                    string pagesize = "20";
                    string page = "0";
                    patientType = "appoint";
                    // Both bounds start at today, so the range holds today even if no rows arrive.
                    // GetAppointment can only widen them.
                    minAppointDate = System.DateTime.Now.ToString("yyyy/MM/dd");
                    maxAppointDate = System.DateTime.Now.ToString("yyyy/MM/dd");

                    // The page size and page number go to the API as strings, and
                    // currentAppointPage remains 0.
                    patients_appoint = new ObservableCollection<AppointmentEntity>(); GetAppointment(ysdm, pagesize, page);
                    break;

            }

        }

        //加载住院病人列表
        public async void GetPatients(string doctor, string depts, string division)
        {

            // Both lists are cleared before the request. A failed load therefore leaves no
            // inpatients rather than stale rows.
            patientsin_all.Clear();
            patients_hosp.Clear();

            resultFlag = (int)ErrorCode.success;
            try
            {
                // The loading dialog from UserDialogs is disposed when the using block exits. It
                // closes both on success and when an exception leaves the block, before the catch
                // blocks run.
                using (UserDialogs.Instance.Loading("加载中")) {

                    // AppGlobal.Token is read at call time, so each request carries whatever token
                    // is current.
                    var sourceApi = await patientCenterApi.GetPatientIn(doctor, depts, division, AppGlobal.Token);
                    // A null response or null Result counts as no data: both lists stay empty and
                    // resultFlag stays success.
                    if (sourceApi != null && sourceApi.Result != null)
                    {

                        foreach (ApiPatient item in sourceApi.Result)
                        {
                            // The color is set on the API item before PatientInEntity wraps it.
                            // Statuses other than the three listed fall to default and appear in
                            // neither list.
                            switch (item.CurrentStatus)
                            {
                                case StatusType.Incoming:
                                    item.color = Color.FromHex("E67E22");
                                    var ent = new PatientInEntity(item);
                                    patientsin_all.Add(ent);
                                    break;
                                case StatusType.Inhospital:
                                    item.color = Color.FromHex("3498DB");
                                    // Only in-hospital rows have a constructor failure caught
                                    // here; that row is skipped and the loop goes on. The same
                                    // failure for an incoming or outbound row ends the loop, and
                                    // the outer catch sets General_Exception while patients_hosp
                                    // stays empty.
                                    try
                                    {
                                        var ent1 = new PatientInEntity(item);
                                        patientsin_all.Add(ent1);
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                    break;
                                case StatusType.Outbound:
                                    item.color = Color.FromHex("8E44AD");
                                    var ent2 = new PatientInEntity(item);
                                    patientsin_all.Add(ent2);
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Shows every fetched inpatient at once by copying patientsin_all into a
                        // new collection. Both collections then share the same entity objects, but
                        // adding to one does not add to the other.
                        patients_hosp = new ObservableCollection<PatientInEntity>(patientsin_all);
                    }
                    }
            }
            catch (ApiException e)
            {
                // Refit HTTP failures map by status: 401 gives unauthorized, 504 gives
                // GatewayTimeout and any other status gives General_Exception.
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch(System.Net.WebException e1) {
                // A WebException from a failed connection maps to Other_Exception. Any other web
                // failure maps to General_Exception.
                if(e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception e2)
            {
                // Any other exception is reduced to General_Exception so the async void method
                // never throws to its caller.
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // Raised from finally, so the view hears both after success and after every caught
                // failure. It fires after the loading dialog has closed.
                this.RefreshDataEvent();
            }
        }

        //加载门诊病人列表
        public async void GetClinicPatients(string date, string ysdm, string clin_status, string page, string pagesize)
        {
            // Resets both clinic counters, so colors restart at colorlist[0] and a later next-page
            // call asks for page 1. The page argument is sent as given and is not stored in
            // currentOutPage.
            currentOutPage = 0;
            currentOutCount = 0;

            resultFlag = (int)ErrorCode.success;
            try
            {

                using (UserDialogs.Instance.Loading("加载中"))
                {
                    var sourceApi = await patientCenterApi.GetClinicPatientByDto(date, ysdm, clin_status, page, pagesize, AppGlobal.Token);
                    if (sourceApi != null && sourceApi.Result != null)
                    {
                        // Only "2" and "3" change patientType. Any other status keeps the previous
                        // tag.
                        if (clin_status == "2")
                        {
                            patientType = "patientoutn";
                        }
                        else if (clin_status == "3")
                        {
                            patientType = "patientouty";
                        }
                        // The lists are cleared only after a non-null result arrives, so a failed
                        // request leaves the previous rows in place.
                        patientout_nent.Clear();
                        patientout_ent.Clear();
                        foreach (ApiClinicPatient item in sourceApi.Result)
                        {
                            PatientOutEntity ent = new PatientOutEntity(item);

                            // For a non-negative count, % 4 yields 0 to 3, so one of the four
                            // cases always adds the row. Example: rows numbered 0 to 5 get colors
                            // 0, 1, 2, 3, 0, 1.
                            switch (currentOutCount % 4)
                            {
                                case 0:
                                    ent.color = colorlist[0];
                                    patientout_ent.Add(ent);
                                    break;
                                case 1:
                                    ent.color = colorlist[1];
                                    patientout_ent.Add(ent);
                                    break;
                                case 2:
                                    ent.color = colorlist[2];
                                    patientout_ent.Add(ent);
                                    break;
                                case 3:
                                    ent.color = colorlist[3];
                                    patientout_ent.Add(ent);
                                    break;
                                default:
                                    break;
                            }
                            // The count rises once per row, which carries the color cycle into the
                            // next page.
                            currentOutCount++;

                        }
                    }
                }
            }
            catch (ApiException e)
            {
                // Same status mapping as GetPatients: 401 gives unauthorized, 504 gives
                // GatewayTimeout and the rest give General_Exception.
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (System.Net.WebException e1)
            {
                // A connection failure maps to Other_Exception, and other web failures to
                // General_Exception.
                if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception e2)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // Raised after success and after every caught failure, so the view can read
                // patientout_ent and resultFlag.
                this.RefreshDataEvent();
            }

        }
      
        /// <summary>
        /// 获取科室信息
        /// </summary>
        public async void GetDeptinfo()
        {
            // Replaces the locally stored department permissions with the server's list. The table
            // is cleared only after a non-null result arrives, then each converted item is saved.
            // Every exception is swallowed, so this sets no resultFlag and raises no event. A
            // failure partway through the loop leaves only the items saved so far.
            try
            {
                var sourceApi = await patientCenterApi.GetEmployeeDept(AppGlobal.Token);
                if (sourceApi != null && sourceApi.Result != null)
                    {

                        List<UserDeptPermissions> lists = sourceApi.Result;
                        App.Database.ClearUserDept();
                        foreach (UserDeptPermissions item in lists)
                        {
                        // ParseUserDeptPermissions converts each API item into the database row
                        // type that SaveUserDept stores.
                        dbUserDeptPermissions userDept = item.ParseUserDeptPermissions();
                        
                        App.Database.SaveUserDept(userDept);
                    }
                    }
            }
            catch (Exception e)
            {
            }

        }
        
        /// <summary>
        /// 获取预约病人
        /// </summary>
        public async void GetAppointment(string doctorid, string pagesize, string page)
        {
            // Appends one appointment page to patients_appoint without clearing it first.
            // RefreshCurrent("appoint") is the path that clears and refetches. Each row may also
            // widen minAppointDate and maxAppointDate.
            try
            {
                resultFlag = (int)ErrorCode.success;

                // The loading dialog closes when the block exits, before the catch blocks and the
                // event run.
                using (UserDialogs.Instance.Loading("加载中")) { 
                    var sourceApi = await patientCenterApi.GetAppointment(doctorid, pagesize, page, AppGlobal.Token);
                    if (sourceApi != null && sourceApi.Result != null)
                    {
                        foreach (ApiAppointment item in sourceApi.Result)
                        {
                            // Dates are compared as strings. With fixed-width year/month/day
                            // fields, string order follows calendar order, provided item.Date uses
                            // the same form as the seeded bounds. The IsNullOrEmpty test lets a
                            // row fill a bound that is unset.
                            if (string.Compare(item.Date, minAppointDate) < 0 || string.IsNullOrEmpty(minAppointDate))
                            {
                                minAppointDate = item.Date;
                            }
                            // Same rule for the upper bound: a later date or an unset bound takes
                            // this row's date.
                            if (string.Compare(item.Date, maxAppointDate) > 0 || string.IsNullOrEmpty(maxAppointDate))
                            {
                                maxAppointDate = item.Date;
                            }
                            // Rows are appended in the order the server returns them.
                            AppointmentEntity ent = new AppointmentEntity(item);
                            patients_appoint.Add(ent);
                        }
                    }
                }
            }
            catch (ApiException e)
            {
                // 401 maps to unauthorized, 504 to GatewayTimeout and any other status to
                // General_Exception.
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (System.Net.WebException e1)
            {
                // A connection failure maps to Other_Exception, and other web failures to
                // General_Exception.
                if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception e2)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // Raised after success and after every caught failure, so the view can redraw the
                // appointment list.
                this.RefreshDataEvent();
            }
        }    

        /// <summary>
        /// Fetches the next 20-row clinic page for "outn" or "outy" and appends it to
        /// patientout_ent, carrying the color cycle on from currentOutCount. Returns true when any
        /// result arrived, even an empty one. Returns false for any other type, a null result or a
        /// caught exception. It never raises RefreshDataEvent; deptcode and deptname are not read.
        /// </summary>
        public async Task<Boolean> LoadNextOutPage(string type,string deptcode,string deptname)
        {

            // Reset first so a caller sees success unless this call fails.
            resultFlag = (int)ErrorCode.success;

            if (type.Equals("outn"))
            {

                // Raised before the request, and every false path below lowers it again, so the
                // counter names the last page actually loaded. Example: after a first load at 0
                // this asks for "1". If that fails the counter returns to 0, and the next try asks
                // for "1" again.
                currentOutPage = currentOutPage + 1;

                try
                {
                    // Sends clic_not and the construction-day currentTime rather than arguments.
                    // The page therefore continues a list first loaded by
                    // RefreshOutCurrent("outn") or by GetClinicPatients with status "2".
                    var sourceApi = await patientCenterApi.GetClinicPatientByDto(currentTime, ysdm, clic_not, currentOutPage.ToString(), "20", AppGlobal.Token);

                    if (sourceApi != null && sourceApi.Result != null)
                    {
                        foreach (ApiClinicPatient item in sourceApi.Result)
                        {
                            PatientOutEntity ent = new PatientOutEntity(item);
                            // The color index continues from earlier pages, so row 20 overall gets
                            // colorlist[0] whatever page it arrives on.
                            switch (currentOutCount % 4)
                            {
                                case 0:
                                    ent.color = colorlist[0];
                                    patientout_ent.Add(ent);
                                    break;
                                case 1:
                                    ent.color = colorlist[1];
                                    patientout_ent.Add(ent);
                                    break;
                                case 2:
                                    ent.color = colorlist[2];
                                    patientout_ent.Add(ent);
                                    break;
                                case 3:
                                    ent.color = colorlist[3];
                                    patientout_ent.Add(ent);
                                    break;
                                default:
                                    break;
                            }
                            currentOutCount++;
                        }
                        // True even for an empty page, so this result alone does not show that the
                        // list has ended.
                        return true;
                    }
                    else
                    {
                        // A null result rolls the page back so the same page can be asked for
                        // again.
                        currentOutPage--;
                        return false;
                    }
                }
                catch (ApiException e)
                {
                    // Sets the ErrorCode for 401 and 504, then rolls the page counter back before
                    // returning false.
                    if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        resultFlag = (int)ErrorCode.unauthorized;
                    }
                    if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    {
                        resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    currentOutPage--;
                    return false;

                }
                catch (System.Net.WebException e1)
                {
                    // A connection failure sets Other_Exception, and in every case the page
                    // counter is rolled back.
                    if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                    {
                        resultFlag = (int)ErrorCode.Other_Exception;
                    }
                    currentOutPage--;
                    return false;
                }
                catch (Exception e2)
                {
                    // Any other exception sets General_Exception and rolls the page counter back.
                    resultFlag = (int)ErrorCode.General_Exception;
                    currentOutPage--;
                    return false;
                }
                finally
                {

                }
            }
            else
            {
                // The "outy" branch works like "outn" but sends clic_yet, and on success also
                // switches patientType to patientouty.
                if (type.Equals("outy"))
                {

                    // Raised before the request and lowered on every false path below, as in the
                    // "outn" branch.
                    currentOutPage = currentOutPage + 1;

                    try
                    {

                        var sourceApi = await patientCenterApi.GetClinicPatientByDto(currentTime, ysdm, clic_yet, currentOutPage.ToString(), "20", AppGlobal.Token);

                        if (sourceApi != null && sourceApi.Result != null)
                        {
                            foreach (ApiClinicPatient item in sourceApi.Result)
                            {
                                PatientOutEntity ent = new PatientOutEntity(item);
                                switch (currentOutCount % 4)
                                {
                                    case 0:
                                        ent.color = colorlist[0];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 1:
                                        ent.color = colorlist[1];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 2:
                                        ent.color = colorlist[2];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 3:
                                        ent.color = colorlist[3];
                                        patientout_ent.Add(ent);
                                        break;
                                    default:
                                        break;
                                }
                                currentOutCount++;
                            }

                            patientType = "patientouty";
                            return true;
                        }
                        else
                        {
                            // A null result rolls the page back and reports false.
                            currentOutPage--;
                            return false;
                        }

                    }
                    catch (ApiException e)
                    {
                        // Sets the ErrorCode for 401 and 504, then undoes the page advance.
                        if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            resultFlag = (int)ErrorCode.unauthorized;
                        }
                        if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                        {
                            resultFlag = (int)ErrorCode.GatewayTimeout;
                        }
                        currentOutPage--;
                        return false;

                    }
                    catch (System.Net.WebException e1)
                    {
                        // A connection failure sets Other_Exception. The page advance is undone in
                        // every case.
                        if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                        {
                            resultFlag = (int)ErrorCode.Other_Exception;
                        }
                        currentOutPage--;
                        return false;
                    }
                    catch (Exception e2)
                    {
                        // Any other exception sets General_Exception and undoes the page advance.
                        resultFlag = (int)ErrorCode.General_Exception;
                        currentOutPage--;
                        return false;
                    }
                    finally
                    {
                    }
                }
                else
                {
                    // An unknown type returns false and leaves every counter unchanged.
                    return false;
                }
            }
        }

        /// <summary>
        /// Advances the list that type names. "inh" widens the local inpatient slice with no
        /// request. "outn" and "outy" fetch the next clinic page exactly as LoadNextOutPage does,
        /// and "appoint" fetches the next appointment page. Returns true when rows were shown or a
        /// result arrived, otherwise false. It never raises RefreshDataEvent; deptcode and deptname
        /// are not read.
        /// </summary>
        public async Task<Boolean> LoadNextPage(string type,string deptcode,string deptname)
        {

            resultFlag = (int)ErrorCode.success;

            // The key here is "inh", while RefreshCurrent uses "in" for the inpatient list.
            if (type.Equals("inh"))
            {
                currentInPage = currentInPage + 1;

                currentInCount = 0;

                patients_hosp.Clear();

                // Page p shows the first p*10+10 stored rows. Example: with 35 stored rows the
                // first call (p = 1) shows 20, the second 30, and the third 35, because 40 exceeds
                // the count.
                int maxcount = currentInPage * 10 + 10;

                // With no stored inpatients the method returns false, after currentInPage has
                // already advanced and patients_hosp has been cleared.
                if (patientsin_all.Count != 0)
                {
                    // When the slice would run past the end, every stored row is copied instead,
                    // so the index stays in range.
                    if (maxcount > patientsin_all.Count)
                    {
                        for (int i = 0; i < patientsin_all.Count; i++)
                        {
                            patients_hosp.Add(patientsin_all[i]);
                            currentInCount++;
                        }
                    }
                    else
                    {
                        // Here maxcount is at most the count, so every index from 0 to maxcount -
                        // 1 exists.
                        for (int i = 0; i < currentInPage * 10 + 10; i++)
                        {
                            patients_hosp.Add(patientsin_all[i]);
                            currentInCount++;
                        }
                    }


                    // Marks the inpatient list as the one shown, for the caller to read.
                    patientType = "patientin";
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                // The "outn" branch matches LoadNextOutPage's "outn": it raises the page, sends
                // clic_not and rolls back on failure.
                if (type.Equals("outn"))
                {
                    currentOutPage = currentOutPage + 1;

                    try
                    {

                        // Sends the page counter as a string with a fixed page size of "20".
                        var sourceApi = await patientCenterApi.GetClinicPatientByDto(currentTime, ysdm, clic_not, currentOutPage.ToString(), "20", AppGlobal.Token);

                        if (sourceApi != null && sourceApi.Result != null)
                        {
                            foreach (ApiClinicPatient item in sourceApi.Result)
                            {
                                PatientOutEntity ent = new PatientOutEntity(item);
                                switch (currentOutCount % 4)
                                {
                                    case 0:
                                        ent.color = colorlist[0];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 1:
                                        ent.color = colorlist[1];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 2:
                                        ent.color = colorlist[2];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 3:
                                        ent.color = colorlist[3];
                                        patientout_ent.Add(ent);
                                        break;
                                    default:
                                        break;
                                }
                                currentOutCount++;
                            }
                            return true;
                        }
                        else
                        {
                            // A null result undoes the page advance.
                            currentOutPage--;
                            return false;
                        }
                    }
                    catch (ApiException e)
                    {
                        if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            resultFlag = (int)ErrorCode.unauthorized;
                        }
                        if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                        {
                            resultFlag = (int)ErrorCode.GatewayTimeout;
                        }
                        // Sets the ErrorCode for 401 and 504, then rolls the page counter back.
                        currentOutPage--;
                        return false;

                    }
                    catch (System.Net.WebException e1)
                    {
                        if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                        {
                            resultFlag = (int)ErrorCode.Other_Exception;
                        }
                        currentOutPage--;
                        return false;
                    }
                    catch (Exception e2)
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                        currentOutPage--;
                        return false;
                    }
                    finally
                    {

                    }
                }
                else
                {
                    // The "outy" branch matches LoadNextOutPage's "outy", including the
                    // patientType switch on success.
                    if (type.Equals("outy"))
                    {

                        currentOutPage = currentOutPage + 1;

                        try
                        {

                            // Sends clic_yet, so this continues the list of patients already seen.
                            var sourceApi = await patientCenterApi.GetClinicPatientByDto(currentTime, ysdm, clic_yet, currentOutPage.ToString(), "20", AppGlobal.Token);

                            if (sourceApi != null && sourceApi.Result != null)
                            {
                                foreach (ApiClinicPatient item in sourceApi.Result)
                                {
                                    PatientOutEntity ent = new PatientOutEntity(item);
                                    switch (currentOutCount % 4)
                                    {
                                        case 0:
                                            ent.color = colorlist[0];
                                            patientout_ent.Add(ent);
                                            break;
                                        case 1:
                                            ent.color = colorlist[1];
                                            patientout_ent.Add(ent);
                                            break;
                                        case 2:
                                            ent.color = colorlist[2];
                                            patientout_ent.Add(ent);
                                            break;
                                        case 3:
                                            ent.color = colorlist[3];
                                            patientout_ent.Add(ent);
                                            break;
                                        default:
                                            break;
                                    }
                                    currentOutCount++;
                                }

                                patientType = "patientouty";
                                return true;
                            }
                            else
                            {
                                // A null result undoes the page advance.
                                currentOutPage--;
                                return false;
                            }

                        }
                        catch (ApiException e)
                        {
                            if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                resultFlag = (int)ErrorCode.unauthorized;
                            }
                            if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                            {
                                resultFlag = (int)ErrorCode.GatewayTimeout;
                            }
                            // Rolls the page counter back after recording the 401 or 504
                            // ErrorCode.
                            currentOutPage--;
                            return false;

                        }
                        catch (System.Net.WebException e1)
                        {
                            if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                            {
                                resultFlag = (int)ErrorCode.Other_Exception;
                            }
                            currentOutPage--;
                            return false;
                        }
                        catch (Exception e2)
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                            currentOutPage--;
                            return false;
                        }
                        finally
                        {
                        }
                    }
                    else
                    {
                        // The appointment branch appends rows but does not widen minAppointDate or
                        // maxAppointDate, unlike GetAppointment.
                        if (type.Equals("appoint"))
                        {

                            string pagesize = "20";

                            string page = "0";

                            // Raised before the request and lowered on every false path, so the
                            // constructor's page 0 is followed by page 1, then 2.
                            currentAppointPage = currentAppointPage + 1;
                            page = currentAppointPage.ToString();

                            try
                            {
                                // Sends the same doctor code and page size as the constructor's
                                // first appointment load.
                                var sourceApi = await patientCenterApi.GetAppointment(ysdm, pagesize, page, AppGlobal.Token);

                                if (sourceApi != null && sourceApi.Result != null)
                                {
                                    foreach (ApiAppointment item in sourceApi.Result)
                                    {
                                        AppointmentEntity ent = new AppointmentEntity(item);
                                        patients_appoint.Add(ent);
                                    }
                                    // True even for an empty page.
                                    return true;
                                }
                                else
                                {
                                    // A null result undoes the page advance.
                                    currentAppointPage--;
                                    return false;
                                }

                            }
                            catch (ApiException e)
                            {
                                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                                {
                                    resultFlag = (int)ErrorCode.unauthorized;
                                }
                                if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                                {
                                    resultFlag = (int)ErrorCode.GatewayTimeout;
                                }
                                // Rolls the appointment page back after recording the 401 or 504
                                // ErrorCode.
                                currentAppointPage--;
                                return false;

                            }
                            catch (System.Net.WebException e1)
                            {
                                if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                                {
                                    resultFlag = (int)ErrorCode.Other_Exception;
                                }
                                // A connection failure sets Other_Exception; the page is rolled
                                // back in every case.
                                currentAppointPage--;
                                return false;
                            }
                            catch (Exception e2)
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                                // Any other exception sets General_Exception and rolls the
                                // appointment page back.
                                currentAppointPage--;
                                return false;
                            }
                            finally
                            {

                            }
                        }
                    }

                }
            }


            // Reached only when type matches none of the four names, because every branch above
            // returns.
            return false;



        }

        /// <summary>
        /// Reloads the first clinic page (page 0) for "outn" or "outy", resetting the page and
        /// color counters, and raises RefreshDataEvent when done. Any other type does nothing and
        /// raises no event. No loading dialog is shown here; deptcode and deptname are not read.
        /// </summary>
        public async void RefreshOutCurrent(string type, string deptcode,string deptname) {
            resultFlag = (int)ErrorCode.success;
            if (type == "outn")
            {

                // The counters are reset before the request, so even a failed refresh makes the
                // next page call ask for page 1.
                currentOutPage = 0;


                currentOutCount = 0;
                try
                {

                    // Sends the construction-day currentTime and clic_not with a page size of
                    // "20".
                    var sourceApi = await patientCenterApi.GetClinicPatientByDto(currentTime, ysdm, clic_not, currentOutPage.ToString(), "20", AppGlobal.Token);

                    if (sourceApi != null && sourceApi.Result != null)
                    {
                        List<ApiClinicPatient> lst = sourceApi.Result;

                        // Cleared only after a result arrives, so a failed refresh keeps the
                        // earlier rows.
                        patientout_ent.Clear();
                        foreach (ApiClinicPatient item in lst)
                        {
                            PatientOutEntity ent = new PatientOutEntity(item);
                            // Colors restart at colorlist[0] because currentOutCount was just
                            // zeroed.
                            switch (currentOutCount % 4)
                            {
                                case 0:
                                    ent.color = colorlist[0];
                                    patientout_ent.Add(ent);
                                    break;
                                case 1:
                                    ent.color = colorlist[1];
                                    patientout_ent.Add(ent);
                                    break;
                                case 2:
                                    ent.color = colorlist[2];
                                    patientout_ent.Add(ent);
                                    break;
                                case 3:
                                    ent.color = colorlist[3];
                                    patientout_ent.Add(ent);
                                    break;
                                default:
                                    break;
                            }
                            currentOutCount++;
                        }
                    }
                }
                catch (ApiException e)
                {
                    // 401 maps to unauthorized, 504 to GatewayTimeout and any other status to
                    // General_Exception.
                    if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        resultFlag = (int)ErrorCode.unauthorized;
                    }
                    else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    {
                        resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    else
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (System.Net.WebException e1)
                {
                    // A connection failure maps to Other_Exception, and other web failures to
                    // General_Exception.
                    if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                    {
                        resultFlag = (int)ErrorCode.Other_Exception;
                    }
                    else
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (Exception e2)
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
                finally
                {
                    // Set in finally, so the tag changes to patientoutn even when the request
                    // fails.
                    patientType = "patientoutn";

                    // Raised after success and after every caught failure.
                    this.RefreshDataEvent();
                }
            }
            else if (type == "outy")
            {
                // Both counters are reset before the request, as in the "outn" branch.
                currentOutCount = 0;
                currentOutPage = 0;
                try
                {

                    // Sends clic_yet to reload the first page of patients already seen.
                    var sourceApi = await patientCenterApi.GetClinicPatientByDto(currentTime, ysdm, clic_yet, currentOutPage.ToString(), "20", AppGlobal.Token);

                    if (sourceApi != null && sourceApi.Result != null)
                    {
                        List<ApiClinicPatient> lst = sourceApi.Result;
                        {

                            // Cleared only once a result has arrived.
                            patientout_ent.Clear();
                            foreach (ApiClinicPatient item in lst)
                            {
                                PatientOutEntity ent = new PatientOutEntity(item);
                                switch (currentOutCount % 4)
                                {
                                    case 0:
                                        ent.color = colorlist[0];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 1:
                                        ent.color = colorlist[1];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 2:
                                        ent.color = colorlist[2];
                                        patientout_ent.Add(ent);
                                        break;
                                    case 3:
                                        ent.color = colorlist[3];
                                        patientout_ent.Add(ent);
                                        break;
                                    default:
                                        break;
                                }
                                currentOutCount++;
                            }
                        }
                    }
                }
                catch (ApiException e)
                {
                    // Same status mapping as the "outn" branch.
                    if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        resultFlag = (int)ErrorCode.unauthorized;
                    }
                    else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    {
                        resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    else
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (System.Net.WebException e1)
                {
                    // A connection failure maps to Other_Exception, and other web failures to
                    // General_Exception.
                    if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                    {
                        resultFlag = (int)ErrorCode.Other_Exception;
                    }
                    else
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (Exception e2)
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
                finally
                {
                    // Set in finally, so the tag becomes patientouty whether or not the request
                    // succeeded.
                    patientType = "patientouty";

                    this.RefreshDataEvent();
                }
            }
        }

        /// <summary>
        /// Reloads one list. "in" refetches inpatients, sending deptcode and deptname as the
        /// department and division arguments; the constructor's load sent an empty division.
        /// "appoint" restarts appointment paging from page 0. Each case raises RefreshDataEvent
        /// from finally, and any other type does nothing and raises no event.
        /// </summary>
        public async void RefreshCurrent(string type, string deptcode, string deptname) {

            // Reset first so a caller sees success unless this refresh fails.
            resultFlag = (int)ErrorCode.success;
            switch (type)
            {
                case "in":
                    // Both lists are cleared before the request, as in GetPatients; currentInPage
                    // keeps its value.
                    patientsin_all.Clear();
                    patients_hosp.Clear();
                    try
                    {
                        using (UserDialogs.Instance.Loading("加载中"))
                        {
                            // Sends the current ysdm and token with the given department values.
                            var sourceApi = await patientCenterApi.GetPatientIn(ysdm, deptcode, deptname, AppGlobal.Token);

                            if (sourceApi != null && sourceApi.Result != null)
                            {

                                foreach (ApiPatient item in sourceApi.Result)
                                {
                                    // Same status handling as GetPatients: three statuses get a
                                    // color, and the rest are left out.
                                    switch (item.CurrentStatus)
                                    {
                                        case StatusType.Incoming:
                                            item.color = Color.FromHex("E67E22");
                                            var ent = new PatientInEntity(item);
                                            patientsin_all.Add(ent);
                                            break;
                                        case StatusType.Inhospital:
                                            item.color = Color.FromHex("3498DB");
                                            // As in GetPatients, only an in-hospital row that
                                            // fails to wrap is skipped while the loop continues.
                                            try
                                            {
                                                var ent1 = new PatientInEntity(item);
                                                patientsin_all.Add(ent1);
                                            }
                                            catch (Exception e)
                                            {

                                            }
                                            break;
                                        case StatusType.Outbound:
                                            item.color = Color.FromHex("8E44AD");
                                            var ent2 = new PatientInEntity(item);
                                            patientsin_all.Add(ent2);
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                // Replaces patients_hosp with a new collection holding every
                                // fetched row, so a binding must re-read the property.
                                patients_hosp = new ObservableCollection<PatientInEntity>(patientsin_all);
                            }
                        }
                    }
                    catch (ApiException e)
                    {
                        // 401 maps to unauthorized, 504 to GatewayTimeout and any other status to
                        // General_Exception.
                        if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            resultFlag = (int)ErrorCode.unauthorized;
                        }
                        else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                        {
                            resultFlag = (int)ErrorCode.GatewayTimeout;
                        }
                        else
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                    }
                    catch (System.Net.WebException e1)
                    {
                        // A connection failure maps to Other_Exception, and other web failures to
                        // General_Exception.
                        if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                        {
                            resultFlag = (int)ErrorCode.Other_Exception;
                        }
                        else
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                    }
                    catch (Exception e2)
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                    finally
                    {
                        // Raised after the loading dialog closes, on success and after every
                        // caught failure.
                        this.RefreshDataEvent();
                    }
                    break;
                case "appoint":
                    currentAppointPage = 0;
                    // The counter is reset and the list cleared before the request. A failed
                    // refresh therefore leaves an empty list, and the next page call asks for page
                    // 1. minAppointDate and maxAppointDate are neither reset nor widened here.
                    patients_appoint.Clear();
                    try
                    {
                        // This branch shows no loading dialog and sends a page size of "20".
                        var sourceApi = await patientCenterApi.GetAppointment(ysdm, "20", currentAppointPage.ToString(), AppGlobal.Token);
                        if (sourceApi != null && sourceApi.Result != null)
                        {
                            foreach (ApiAppointment item in sourceApi.Result)
                            {
                                AppointmentEntity ent = new AppointmentEntity(item);
                                patients_appoint.Add(ent);
                            }
                        }
                    }
                    catch (ApiException e)
                    {
                        // 401 maps to unauthorized, 504 to GatewayTimeout and any other status to
                        // General_Exception.
                        if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            resultFlag = (int)ErrorCode.unauthorized;
                        }
                        else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                        {
                            resultFlag = (int)ErrorCode.GatewayTimeout;
                        }
                        else
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                    }
                    catch (System.Net.WebException e1)
                    {
                        // A connection failure maps to Other_Exception, and other web failures to
                        // General_Exception.
                        if (e1.Status == System.Net.WebExceptionStatus.ConnectFailure)
                        {
                            resultFlag = (int)ErrorCode.Other_Exception;
                        }
                        else
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                    }
                    catch (Exception e2)
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                    }
                    finally
                    {
                        // Raised after success and after every caught failure, so the view can
                        // redraw the appointment list.
                        this.RefreshDataEvent();
                    }
                    break;
            }

        }
    }
}
