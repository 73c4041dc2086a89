/*
 * Static, app-wide state shared by every page and view model: version strings, session values
 * (token, login and network flags, current user), cached device facts, server path templates and a
 * factory for HTTP clients. Device, user-agent, client id, device type and current-user values are
 * filled on first read and cached in private fields; if that first lookup gives nothing, it is
 * tried again on the next read. The contact lookup lists are read from App.Database once, when the
 * class is first touched, so App.Database must already be usable by then. Paths holding {0}, {1}
 * and so on are composite format templates whose arguments must be supplied in placeholder order.
 */
using Ralnerex.Core;
using Ralnerex.Framework;
using ModernHttpClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace PocketDoctor
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public static class AppGlobal
    {
        /// <summary>
        /// app版本
        /// </summary>
        public const string Ver = "V1.7.3.200113";
        /// <summary>
        /// Same release number as Ver without the build suffix.
        /// </summary>
        public const string Version = "V1.7.3";
        public const string MinApi = "V1";

        public static string Organization = "示例医疗中心";

        public static DateTime lastResume;

        /// <summary>
        /// Starts empty; API calls such as SaveContactGroup take it as an argument, so it has to be
        /// set before those requests need it.
        /// </summary>
        public static string Token = "";

        public static string AcceptCode = "gzip";

        private static IDevice _dev;
        /// <summary>
        /// 本机信息
        /// </summary>
        public static IDevice Dev
        {
            get
            {
                // Resolved through the XLabs service locator on the first read and reused
                // afterwards; a null result is resolved again on every read.
                if (null == _dev)
                {
                    _dev = Resolver.Resolve<IDevice>();//获取本体设备信息
                }
                return _dev;
            }
        }

        private static string _ua;
        /// <summary>
        /// UserAgent
        /// </summary>
        public static string UA
        {
            get
            {
                if (string.IsNullOrEmpty(_ua))
                {
                    // Built from the platform's default user agent with " HospitalApp/" plus Ver
                    // added, e.g. "<default UA> HospitalApp/V1.7.3.200113". Because the suffix is
                    // always added, the field is never empty after the first read, so the platform
                    // service is asked only once.
                    _ua = DependencyService.Get<IDevInfo>().GetDefaultUA();

                    _ua += " HospitalApp/" + AppGlobal.Ver;
                }
                return _ua;
            }
        }

        private static string _clientId;
        /// <summary>
        /// APPID
        /// </summary>
        public static string ClientId
        {
            get
            {
                if (string.IsNullOrEmpty(_clientId))
                {
                    // Comes from the platform IClientId service; a null or empty id is fetched
                    // again on the next read.
                    _clientId = DependencyService.Get<IClientId>().GetId();
                }
                return _clientId;
            }
        }

        private static int deviceType = 0;
        /// <summary>
        /// 1:andriod手机 2:ios手机 3:andriod pad 4:ios pad 5:android 6:ios
        /// </summary>
        public static int DeviceType {
            get
            {
                // Zero means "not decided yet": the getter picks 6 on iOS and 5 on every other
                // platform. Codes 1 to 4 appear only through the setter, and setting 0 makes the
                // next read detect the platform again.
                if (0 == deviceType)
                {
                    deviceType = Device.OS == TargetPlatform.iOS ? 6 : 5;//判断是IOS还是Android
                }
                return deviceType;
            }
            set
            {
                deviceType = value;
            }
        }

        public static bool IsContectedNet = false;

        public static bool LoginStatus = true;

        public static bool IsLockAllow = true;

        public static bool IsExist = false;

        private static string currentUser;
        /// <summary>
        /// 当前登录的用户
        /// </summary>
        public static string CurrentUser { 
            get {
                if (string.IsNullOrEmpty(currentUser))
                {
                    // When no name is cached, the first row of the local user-info table supplies
                    // it; with no rows the getter returns null and queries again next time.
                    // Setting null or an empty string also makes the next read go back to the
                    // database.
                    var tmp = App.Database.GetUserInfo();
                    if (tmp != null && tmp.Count>0)
                    {
                        currentUser = tmp[0].Name;
                    }
                }
                return currentUser;
            }
            set
            {
                currentUser = value;
            }
        }

        private static string currentUserNo;
        /// <summary>
        /// 当前登录的用户工号
        /// </summary>
        public static string CurrentUserNo
        {
            get
            {
                if (string.IsNullOrEmpty(currentUserNo))
                {
                    // Same lazy rule as CurrentUser, but takes the Code of the first user-info
                    // row.
                    var tmp = App.Database.GetUserInfo();
                    if (tmp != null && tmp.Count > 0)
                    {
                        currentUserNo = tmp[0].Code;
                    }
                }
                return currentUserNo;
            }
            set
            {
                currentUserNo = value;
            }
        }

        /// <summary>
        /// Relative paths, unlike the few absolute entries below; they are meant to be joined to a
        /// host such as Host or VisitHost.
        /// </summary>
        public static string TSPage = "/BIWeb/BiView/index1select?id=2&agentid=5";//亚健康page
        public static string MZPage = "/BIWeb/BiView/index2select?id=2&agentid=5";//门诊page
        public static string ZYPage = "/BIWeb/BiView/index3select?id=2&agentid=5";//住院page
        public static string WJZ = "/ProfessionalWeb/Critical/CriticalList?id=2&agentid=3&flag=0";//危急值page
        public static string HelpUrl = "/app/yg/doc/helpdoc.html";//帮助page
        public static string HelpUrll = "/app/yg/doc/";//帮助page
        public static string operationschedul_url = "/professionalweb/operate/operateinfo?zjdm={0}";//手术安排Url
        /// <summary>
        /// Absolute address with the user code as {0}; it does not depend on Host.
        /// </summary>
        public static string dangyuan_login_url = "https://professional.hospital.example:4431/ProfessionalWeb/Political/Index?userCode={0}";//党员Url
        public static string dangyuan_yuyue_url = "http://party.example:31263/ekdj/web/renwulist.jsp";//党员预约Url
        public static string dangyuan_xiangmu_url_onlist = "http://party.example:31263/ekdj/web/mylist.jsp";
        public static string dangyuan_xiangmu_url_offlist = "http://party.example:31263/ekdj/web/renwulist.jsp";
        public static string pingyouurl = "/ProfessionalWeb/Vote/VoteList?id=-1&agentid=-1&appuserid={0}&appusername={1}";
        public static string personal_message_url = "/ProfessionalWeb/Message/Index";//个人信息url
        public static string Host = "https://professional.hospital.example:4431";
        public static int Bid = 8;
        /// <summary>
        /// 获取通讯录全局联系人种类（暂时未实现和wesite同步，在wesite改动后，需要更新）
        /// </summary>
        public static List<dbContactsSpecies> list_spe = App.Database.GetContactSpecies();
        /// <summary>
        /// Static field initializers run in textual order when AppGlobal is first used. If any of
        /// these database reads throws, the type initializer fails and every later use of AppGlobal
        /// throws TypeInitializationException. The lists are snapshots and do not follow later
        /// database changes.
        /// </summary>
        public static List<dbContactsSupInfo> list_supinfo= App.Database.GetContactsSupInfo();
        public static List<dbContactsSup> list_sup = App.Database.GetContactsSup();
        public static List<dbCommonContact> list_commonctact = App.Database.GetCommonContact();
        /// <summary>
        /// Number of items asked for per page by the paged message requests; MessageCenterViewModel
        /// sends it with every fetch.
        /// </summary>
        private static int pageSize = 20;
        public static int PageSize
        {
            get{
                return pageSize;
            }
            set {
                pageSize = value;
            }
        }
        public static string patient_tiwenurl = "/Professionalweb/Plugin/TemperatureNew?patId={0}&beginDate={1}&DateRY={2}";//体温单
        public static string patient_hosprecordurl = "/ProfessionalWeb/Cis/ViewMedicalRecords?patid={0}&code={1}&name={2}&max={3}";//病程页面
        public static string patient_intesturl = "/ProfessionalWeb/Report/ReportDetail?id={0}&docnum={1}&patnum={2}&sign={3}";//住院检验页面
        public static string patient_incheckurl = "/ProfessionalWeb/Report/ReportjcDetail?id={0}&docnum={1}&patnum={2}&watermark=0&studyUID={3}&sign={4}";//住院检查页面
        public static string patient_inmicrourl = "/ProfessionalWeb/Report/ReportwsDetail?id={0}&docnum={1}&patnum={2}&sign={3}";//住院微生物页面
        public static string patientout_statistics = "/ProfessionalWeb/Appointment/Appointment?zjdm={0}&startDate={1}&endDate={2}"; //门诊预约明细
        public static string patient_clinicjy = "/service/ReportDetail?id={0}&sign={1}";//自助机检验页面
        public static string patient_clinicjc = "/service/ReportjcDetail?id={0}&studyUID={1}&sign={2}";//自助机检查页面
        public static string patient_clinicwsw = "/service/ReportwsDetail?id={0}&sign={1}";//自助机微生物页面
        public static string VisitHost = "http://m.visit.example";
        public static string visit_patienturl= "/Visit/PatientSolution?pId={0}&doctorId={1}";//新患者方案url
        public static string visit_doctorview= "/Visit/doctorpatientsolution?doctorid={0}";//我的患者快速访问
        public static string ViewBL5Html = "/professionalweb/Cis/ViewBL5Html?patID={0}&WSID={1}";//首次病程记录页面
        public static string ViewBL5HtmlALL = "/professionalweb/Cis/ViewBL5Html?patID={0}&WSID=ALLBCLEMR10";//首次病程记录页面
        public static string PatientChangeShifts = "/ProfessionalWeb/Logbook/Logbook?DoctorId={0}&DateTiem={1}&DepartId={2}";//我的病人交班
        public static string OAUrl = "http://oa.hospital.example:7002/defaultroot/homePage/index.controller?fromApp=1&userCode={0}";//OA系统
        public static string YhhlUrl = "/ewellPatientinfo/common/index_sheet.html#!/patientinfo/html/patient/pageThird?appCode={0}&organCode=YOUR_ORGAN_CODE&wardCode={1}&patientId={2}&series={3}&mrn={4}&pageFrom=pageThird&category=1";//医护护理页面
        public static string Yhtwd = "/vitalsigns/common/index_sheet.html#!/patientView/vitalsignChartview?mrn={0}&patientId={1}&series={2}&organCode=YOUR_ORGAN_CODE&pageFrom=NIS";//医护体温单
        /// <summary>
        /// {0} fills both mrn and patientId, so this template needs only two arguments, the second
        /// being series.
        /// </summary>
        public static string YhJzTwd = "/vitalsigns/common/index_sheet.html#!/patientView/vitalsignChartview?mrn={0}&patientId={0}&series={1}&organCode=YOUR_ORGAN_CODE&pageFrom=EMC";//医护体温单
        /// <summary>
        /// Returns a new handler and client on each call, with BaseAddress read from Host at that
        /// moment, so relative request paths resolve against Host.
        /// </summary>
        public static HttpClient GetHttpclient()
        {
            var http = new NativeMessageHandler();
            // Response bodies compressed with gzip are inflated by the handler before callers read
            // them.
            http.AutomaticDecompression = System.Net.DecompressionMethods.GZip;
            return new HttpClient(http) { BaseAddress = new Uri(Host) };
        }
    }
}
