/*
 * Loads a patient's clinical data for a mobile client's detail screens and keeps the results in
 * public collections and fields that a view reads. A constructor picks the screen by a type
 * string. It creates only the collections that screen uses, and for some types it starts the first
 * load at once. Later loads start when the view calls the public methods. Most loaders are async
 * void: they call a Refit interface with AppGlobal.Token, fill or replace their target, write an
 * outcome code to resultFlag and raise RefreshDataEvent, and that event is the caller's only
 * completion signal. The paging, visit-patient and favorite methods return Tasks instead, and the
 * caller awaits them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Ralnerex.Framework.MedRecord;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;

using ModernHttpClient;
using Refit;
using Xamarin.Forms;
using System.Net;

using Toasts.Forms.Plugin.Abstractions;

using System.Reactive.Linq;
using Acr.UserDialogs;


namespace PocketDoctor
{
    /// <summary>
    /// A single instance serves one screen. Collections that the chosen constructor does not create
    /// stay null, so the view must call only the loaders whose targets that constructor set up.
    /// </summary>
    public class PatientDetailViewModel 
    {
        //住院患者详细信息
        int MedicalPage= 0;//病程记录当前页
        /// <summary>
        /// The patient whose data is loaded. The PatId passed from here is the key for the advice,
        /// report-refresh and medical-course requests.
        /// </summary>
        PatientInEntity TagPatient=new PatientInEntity();

        /// <summary>
        /// Supplies the Code and Name filters for the paged medical-course requests. It is set only
        /// by the "medicalcourse" constructor; otherwise it stays a fresh empty instance.
        /// </summary>
        MedicalRecordCommon TagMedical = new MedicalRecordCommon();
     
        /// <summary>
        /// Advice rows after consecutive entries of one group are merged. GetHospAdvice clears and
        /// refills it, and only the "inadvice" constructor creates it.
        /// </summary>
        public ObservableCollection<PatientInAdviceDisplayEntity> patient_advicedis { get;
            set;
        }
  
        /// <summary>
        /// Filled by GetInTemperatureOcc and created by the "intempera" constructor. Items are
        /// appended, so a second call adds to the earlier rows.
        /// </summary>
        public ObservableCollection<ApiNurseTemperature> list_temperaocc { get;
            set;
        }
        
        public ObservableCollection<MedicalRecordSpecies> list_species { get;
            set;
        }

        /// <summary>
        /// Created by the "zy" constructor and the first "inrecorddetail" constructor. Nothing in
        /// this class fills it.
        /// </summary>
        public ObservableCollection<SpRecordCategory> list_records { 
            get;
            set;
        }
        /// <summary>
        /// Key/value lines parsed out of a medical record by formatString, in the order they appear
        /// in the record.
        /// </summary>
        public ObservableCollection<PatientInRecordEntity> list_inrecordinfo { 
            get;
            set;
        }
        /// <summary>
        /// Not assigned anywhere in this class, so it stays null unless other code sets it.
        /// </summary>
        public ObservableCollection<MemoItems> patients_memo { 
            get;
            set;
        }

        /// <summary>
        /// To-do items wrapped from the memo response by GetPatientInMemo. It is created only by
        /// the "inmemo" constructor.
        /// </summary>
        public ObservableCollection<PatientInMemoTodoEntity> list_memotodo { 
            get;
            set;
        }

        public ObservableCollection<ApiTemperature> patients_hosp_temp { 
            get;
            set;
        }

        /// <summary>
        /// Latest vital signs from GetHospLastSignNew, appended in response order. Its entries are
        /// also copied into lastSignDic.
        /// </summary>
        public ObservableCollection<ApiPatientSign> patientin_lastsign { get; set; }

        /// <summary>
        /// Replaced as a whole by GetHospSevenSignNew. The "zy" constructor starts it as an empty
        /// instance, so a view can read it before any load.
        /// </summary>
        public ApiPatientSignView sevenPatientSign { get; set; }

        /// <summary>
        /// Label-to-content pairs of the record parsed by formatString. Dictionary.Add throws on a
        /// repeated label.
        /// </summary>
        public Dictionary<string, string> medicalRecordDic;

        /// <summary>
        /// Raw record text after URL-decoding, kept as received before formatString splits it.
        /// </summary>
        public string medicalRecord;//病历内容

        /// <summary>
        /// The single list that the report loaders and pagers fill. It holds whichever category
        /// reportCurrent names, never several categories at once.
        /// </summary>
        public ObservableCollection<ApiPatientInReport> patient_inreport_all { get; set; }
        public ObservableCollection<ApiPatientInReport> patient_inreport_test { get; set; }
        public ObservableCollection<ApiPatientInReport> patient_inreport_check { get; set; }
        public ObservableCollection<ApiPatientInReport> patient_inreport_micro { get; set; }

        public ObservableCollection<ApiPatientInMemo> patient_inmemo { get; set; }

        public ObservableCollection<ApiPatientInMemoImage> patient_inmemo_image { get; set; }

        /// <summary>
        /// Medical-course entries. RefreshDataMediacl may replace the whole instance, so a view
        /// holding the old reference must re-read this property on refresh.
        /// </summary>
        public ObservableCollection<MedicalRecordInEntity> patient_inmedicalcourse { get; set; }
     
        public ObservableCollection<ApiClinicObservation> patientout_observation { get; set; }//门诊患者 化验检查 列表 名称

        /// <summary>
        /// Holds the "Bearer "-prefixed value after a successful GetVisitPatientToken, or the empty
        /// string after a failed call.
        /// </summary>
        public string VisitPatientToken { get; set; }//获取患者登录token

        /// <summary>
        /// Set only when PutVisitPatient gets a non-null result. A failed call leaves the previous
        /// value in place.
        /// </summary>
        public string VisitPatientId { get; set; }//患者登录成功后返回门诊号

        public ObservableCollection<PatientVisitEntity> patientvisits { get;
            set;
        }//就诊人/返回Token
        /// <summary>
        /// Set to "lastmessage", "addmessage" or "sevenmessage" by the three loaders that share the
        /// "zy" screen, so a handler can tell which result arrived. Every other loader leaves the
        /// value that was last written.
        /// </summary>
        public string refreshType;

        /// <summary>
        /// One-based page number for reports, unlike the zero-based medical-course page.
        /// RefreshCurrentInReport resets it to 1 and LoadNextPage increments it before requesting.
        /// </summary>
        int ReportPage = 1;//当前页

        int ReportPageSize = 20;//每一页多少

        int MedicalPageSize = 20;//病程记录一页显示多少

        /// <summary>
        /// Sent as-is as the sign-item selector in GetHospLastSign's request.
        /// </summary>
        string hospLastValues = "21";//查询最后体征的项目
                                      
        /// <summary>
        /// Captured once when the instance is built, as a yyyyMMdd string. A long-lived instance
        /// keeps the date it was created on.
        /// </summary>
        string reportToday = DateTime.Now.ToString("yyyyMMdd");

        /// <summary>
        /// Refit client built per instance over AppGlobal's shared HttpClient. Every call on it
        /// passes AppGlobal.Token explicitly as its last argument.
        /// </summary>
        IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());

        public ApplicationService applicationService = new ApplicationService();

        /// <summary>
        /// Sign code to value map for the "zy" screen. GetHospLastSign uses Add, which throws on a
        /// duplicate key; GetHospLastSignNew skips keys already present. It is created only by the
        /// "zy" constructor.
        /// </summary>
        public Dictionary<string,string> lastSignDic { get; set; }


        public delegate void RefreshDataDelegate();
        /// <summary>
        /// Raised by the loaders without a null check, so a handler must be attached before any
        /// load finishes. Otherwise the raise throws NullReferenceException from the finally block
        /// of an async void method.
        /// </summary>
        public event RefreshDataDelegate RefreshDataEvent;    

        //体温数据
        public ObservableCollection<ApiTemperature> sevenTemperature { get; set; }

        public ObservableCollection<ApiThermometer> sevenThermometer { get; set; }

        //体征数据
        public ObservableCollection<ApiPatientHospAddInfo> listhospaddinfo { get; set; }

        public ApiPatientHospAddInfo hospaddinfo { get; set; }


        /// <summary>
        /// Chart series built by GetTempData, one point per record of the matching type. Each
        /// point's Category is the record date's ToString text.
        /// </summary>
        public List<CategoricalData> DataTempT { get; set; }
        public List<CategoricalData> DataBreathT { get; set; }
        public List<CategoricalData> DataPluseT { get; set; }
        public List<CategoricalData> DataPressureT { get; set; }

        /// <summary>
        /// Holds one of "检验", "检查" or "微生物". RefreshCurrentInReport and LoadNextPage map these to
        /// report types "1", "2" and "3". Any other value makes them load nothing.
        /// </summary>
        public string reportCurrent { get; set; }//报表当前是那种类型 检验 检查 微生物




        /// <summary>
        /// Replaced by a new instance built from the clinic detail response in
        /// GetClinicPatientsDetail.
        /// </summary>
        public  PatientOutDetailEntity outDetailModel { get; set; }
        public ObservableCollection<ApiClinicAdvice> list_cliadvice { get; set; }
        public ObservableCollection<PatientOutInfoEntity> patientout_infoentity { get; set; }

       

//  错误代码   0-正常 1-登录过期(401) 2-网关超时(504) 3-请求超时 4-其他(解析错误/返回数据为空)

        public int resultFlag { get; set; }
     

        /// <summary>
        /// Creates no collections and starts nothing, so every collection and dictionary stays
        /// null.
        /// </summary>
        public PatientDetailViewModel() { }

        /// <summary>
        /// The entity is kept in TagPatient before the branch, so every type can use PatId later. A
        /// type that matches no branch only sets resultFlag and TagPatient.
        /// </summary>
        public PatientDetailViewModel(string _type,PatientInEntity entity)
        {
            resultFlag = (int)ErrorCode.success;
            TagPatient = entity;
            // The "zy" screen needs the other-info record and the latest signs. Both loaders share
            // resultFlag, and each one raises RefreshDataEvent separately when it finishes.
            if (_type=="zy")
            {
                list_records = new ObservableCollection<Ralnerex.Framework.MedRecord.SpRecordCategory>();
                list_species = new ObservableCollection<MedicalRecordSpecies>();
 
                listhospaddinfo = new ObservableCollection<ApiPatientHospAddInfo>();
            
                lastSignDic = new Dictionary<string, string>();

                hospaddinfo = new ApiPatientHospAddInfo();
              

                patientin_lastsign = new ObservableCollection<ApiPatientSign>();
                sevenPatientSign = new ApiPatientSignView();

             

                // Both loaders are async void and return at their first await. The loading dialog
                // therefore closes as soon as the two requests start, and the try/catch sees only
                // exceptions raised before that point.
                using (UserDialogs.Instance.Loading("加载中"))
                {
               
                    try  {

                        GetHospAddMessage(TagPatient.PatId);
                        GetHospLastSignNew(TagPatient.PatId);
                    
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            else if (_type == "intempera")
            {
                list_temperaocc = new ObservableCollection<ApiNurseTemperature>();
                // Starts the fetch right away. The collection must exist first, because results
                // are appended to it.
                GetInTemperatureOcc(entity.PatId, entity.InHosDate, entity.OutHosDate);
            }

            else if (_type=="inadvice")
            {
                // Nothing is fetched here; the view must call GetHospAdvice with its own date
                // range and status.
                patientout_infoentity =  new ObservableCollection<PatientOutInfoEntity>();
           
                patient_advicedis = new ObservableCollection<PatientInAdviceDisplayEntity>();
            }

            else if (_type=="inreport")
            {
                // Sets the current category to match the types "1" passed in the first fetch
                // below, so later refreshes and page loads stay in the same category.
                reportCurrent= "检验";//检验检查微生物
                TagPatient = entity;
                patient_inreport_all = new ObservableCollection<ApiPatientInReport>();
                patient_inreport_test = new ObservableCollection<ApiPatientInReport>();
                patient_inreport_check = new ObservableCollection<ApiPatientInReport>();
                patient_inreport_micro = new ObservableCollection<ApiPatientInReport>();
                // Fetches page ReportPage (1) with ReportPageSize (20) rows. GetPatientInReport
                // clears patient_inreport_all before filling it.
                GetPatientInReport("2",entity.PatId,"1",ReportPage,ReportPageSize,entity.InHosDate,reportToday);
	        }
            else if (_type=="inrecorddetail")
            {
                // Only prepares the targets; this path starts no fetch. The SpRecordCategory
                // constructor is the one that loads a record.
                list_records = new ObservableCollection<Ralnerex.Framework.MedRecord.SpRecordCategory>();

                list_species = new ObservableCollection<MedicalRecordSpecies>();

                list_inrecordinfo = new ObservableCollection<PatientInRecordEntity>();

                medicalRecordDic = new Dictionary<string, string>();
            }
            else if (_type == "inmemo") 
            {
                patient_inmemo = new ObservableCollection<ApiPatientInMemo>();
                list_memotodo = new ObservableCollection<PatientInMemoTodoEntity>();
                // The filter "1" is passed through to the memo request unchanged.
                GetPatientInMemo("1", entity.PatId);
            }
            else if (_type == "insign")
            {
                // Creates the targets for GetHospSevenSign's two branches. Nothing is fetched
                // until the view calls it.
                sevenTemperature = new ObservableCollection<ApiTemperature>();
                sevenThermometer = new ObservableCollection<ApiThermometer>();
                TagPatient = entity;
            }
        }
   

        /// <summary>
        /// Leaves resultFlag at its default 0 and starts no request. The view must call
        /// RefreshDataMediacl or LoadMedicalNextPage, which read TagPatient and TagMedical.
        /// </summary>
        public PatientDetailViewModel(string _type, PatientInEntity patentity , MedicalRecordCommon entity)//分页加载病历时候使用
        {
            if (_type == "medicalcourse")
            { 
                TagPatient=patentity;
                TagMedical=entity;
                patient_inmedicalcourse = new ObservableCollection<MedicalRecordInEntity>();
            }
        }

        /// <summary>
        /// Loads one record of the given category, passing "10" as the max argument. The result
        /// goes through formatString into list_inrecordinfo and medicalRecordDic.
        /// </summary>
        public PatientDetailViewModel(string _type, SpRecordCategory entity)//住院病历 在类别显示出来的类型 获取单个病历记录 
        {
            resultFlag = (int)ErrorCode.success;
            if (_type == "inrecorddetail")
            {
                list_inrecordinfo = new ObservableCollection<PatientInRecordEntity>();
                medicalRecordDic = new Dictionary<string, string>();
                GetInMedicalRecord(entity.PatId, entity.CodeGroup, entity.Name, "10");
            }

        }


        /// <summary>
        /// The four checks are separate ifs, but the strings differ, so at most one branch runs. A
        /// null type passes the first == check and then throws NullReferenceException at the first
        /// Equals.
        /// </summary>
        public PatientDetailViewModel(string _type, PatientOutEntity entity)//门诊居诊病人详细界面
        {
            resultFlag = (int)ErrorCode.success;
            if (_type == "outdetail")//详情
            {
                outDetailModel = new PatientOutDetailEntity();
                patientout_infoentity = new ObservableCollection<PatientOutInfoEntity>();
            
                GetClinicPatientsDetail(entity.ClinicNo, entity.RegistrationNum);  
            }

            if (_type.Equals("jy"))
            {
                patientout_observation = new ObservableCollection<ApiClinicObservation>();
                // The jy and jc branches differ only in the last argument, "1_3" or "2". Both
                // request page "1" of size "20" over 30 days with type 0.
                GetClinicObservation(entity.ClinicNo, 0, "1", "20", 30, "1_3");           
            }

            if (_type.Equals("jc"))
            {
                patientout_observation = new ObservableCollection<ApiClinicObservation>();
                GetClinicObservation(entity.ClinicNo, 0, "1", "20", 30, "2");                
            }

            if (_type.Equals("cf"))
            {
                list_cliadvice = new ObservableCollection<ApiClinicAdvice>();
                GetClinicPatientRecipe(entity.ClinicNo);
            }

        }


        /// <summary>
        /// Only "visitpatient" creates a collection; any other value leaves everything null. A null
        /// type throws NullReferenceException.
        /// </summary>
        public PatientDetailViewModel(string type)//门诊患者列表 登录界面时赋值
        {
            if (type.Equals("visitpatient"))
            {
                patientvisits = new ObservableCollection<PatientVisitEntity>();
            }

        }

        /// <summary>
        /// Returns the bearer string with every double-quote character removed; for example, a
        /// result of "abc" wrapped in quotes yields Bearer abc. On any failure it returns the empty
        /// string.
        /// </summary>
        public async Task<string> GetVisitPatientToken()//获取就诊人token 通过用户guid获取
        {
            resultFlag = (int)ErrorCode.success;
            // Reset first, so a failed or null result returns "" rather than an earlier token.
            VisitPatientToken = "";
            try
            {
      
                string result = await patientCenterApi.GetVisitPatientToken(AppGlobal.Token);
             
                if (result != null)
                {
                    VisitPatientToken = "Bearer " + result;

                }
                // Replace runs on the returned value only. VisitPatientToken itself keeps any
                // quote characters.
                return VisitPatientToken.Replace("\"", "");
            }

            catch (Refit.ApiException e){ //返回401（无效凭据） ／ 504（网关超时）
                // Only 401 and 504 change resultFlag. Any other HTTP status is caught here but
                // leaves resultFlag at success, while the method still returns "".
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return VisitPatientToken;

                
            }
            catch (WebException e)//请求超时
            {
                // A WebException whose status is not Timeout also leaves resultFlag at success.
                if (e.Status == WebExceptionStatus.Timeout)
                {
                       resultFlag = (int)ErrorCode.Other_Exception;
                }
                return VisitPatientToken;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return VisitPatientToken;
            }

            
        }

        /// <summary>
        /// Sends the visit entity with the user token and returns the result with quotes stripped.
        /// Unlike GetVisitPatientToken, it does not reset the stored value first.
        /// </summary>
        public async Task<string> PutVisitPatient(PatientVisitEntity entity)//就诊人登录操作 返回 门诊号
        {
            try
            {
                resultFlag = (int)ErrorCode.success;
                string result = await patientCenterApi.PutVisitPatient(entity, AppGlobal.Token);
             
                if (result != null)
                {
                    VisitPatientId = result;
                }
                // If the result is null and VisitPatientId was never set, Replace throws
                // NullReferenceException. The general catch then sets General_Exception and
                // returns null.
                return VisitPatientId.Replace("\"", "");
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                // Error paths return the stored VisitPatientId unstripped, which may be a value
                // from an earlier successful call.
                return VisitPatientId;


            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return VisitPatientId;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return VisitPatientId;
            }
        }

        /// <summary>
        /// Passes the week flag through, then hands the list to GetTempData. GetTempData raises
        /// RefreshDataEvent, and the finally block raises it again, so a successful load notifies
        /// the handler twice.
        /// </summary>
        public async void GetInTemperature(string date, string patId, string isweek)
         {
             try { 
            resultFlag = (int)ErrorCode.success;
            dbApiMessage<List<ApiTemperature>> result = await patientCenterApi.GetInTemperature(date, patId, isweek, AppGlobal.Token);
        
            if (result != null && result.Result != null)
            {
            
                List<ApiTemperature> entitycollection = result.Result;
                
                GetTempData(entitycollection);//获取体温数据

                
            }
             }

             catch (Refit.ApiException e)
             { //返回401（无效凭据） ／ 504（网关超时）
                 if (e.StatusCode == HttpStatusCode.Unauthorized)
                 {
                     resultFlag = (int)ErrorCode.unauthorized;
                     // The finally block still runs after this return, so the handler is notified
                     // on every path.
                     return;
                 }
                 else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                 {
                     resultFlag = (int)ErrorCode.GatewayTimeout;
                 }

                 return;//同样返回用于刷新页面

             }
             catch (WebException e)//请求超时
             {
                 if (e.Status == WebExceptionStatus.Timeout)
                 {
                     resultFlag = (int)ErrorCode.Other_Exception;
                 }
             }
             catch (Exception e)//其他错误 解析错误/返回数据为空
             {
                 resultFlag = (int)ErrorCode.General_Exception;
             }
             finally
             {
                 RefreshDataEvent();
             }
        }

        /// <summary>
        /// 住院患者 查询体温
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="inHosDate"></param>
        /// <param name="outHosDate"></param>
        public async void GetInTemperatureOcc(string patId,string inHosDate,string outHosDate)
        {
            // An empty or null end date becomes today's yyyyMMdd, so the query always has an upper
            // bound.
            resultFlag = (int)ErrorCode.success;
            if (string.IsNullOrEmpty(outHosDate))
            {
                outHosDate = DateTime.Now.ToString("yyyyMMdd");
            }
            try
            {
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    dbApiMessage<List<ApiNurseTemperature>> result = await patientCenterApi.GetInTemperatureOcc(patId, inHosDate, outHosDate, AppGlobal.Token);

                    if (result != null && result.Result != null)
                    {
                            // Rows are appended without clearing first, so calling this twice
                            // duplicates the list.
                            foreach (ApiNurseTemperature entity in result.Result)
                            {
                                list_temperaocc.Add(entity);
                            }
                     }

                // Returning inside the using block disposes the loading dialog before the finally
                // block raises the event.
                return;
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
            
        }

        /// <summary>
        /// 查询住院患者 医嘱长临时信息  
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="type"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="AdStatus"></param>

        public async void GetHospAdvice(string patId, int type, string startDate, string endDate, string AdStatus)
        {
            // Runs before the try, so if the collection was never created (any constructor type
            // other than "inadvice") the NullReferenceException escapes this async void method.
            patient_advicedis.Clear(); //清除缓存
            if (string.IsNullOrEmpty(endDate))
            {
                endDate = DateTime.Now.ToString("yyyyMMdd");
            }
            resultFlag = (int)ErrorCode.success;

            try
            {
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    // The patient comes from TagPatient, not from the patId argument, which this
                    // method does not read.
                    dbApiMessage<List<ApiAdvice>> result = await patientCenterApi.GetPatientInAdvice(TagPatient.PatId,type, startDate, endDate, AdStatus, AppGlobal.Token);

                    if (result != null && result.Result != null)
                    {
                                IList<ApiAdvice> entities = result.Result;

                                IList<PatientInAdviceEntity> patientinadvicelist = new List<PatientInAdviceEntity>();

                                // First pass: wraps each raw advice in a PatientInAdviceEntity,
                                // keeping the response order.
                                foreach (var entity in entities)//first adv
                                {
                                    patientinadvicelist.Add(new PatientInAdviceEntity(entity));
                                }

                              //last adv

                               IList<PatientInAdviceDisplayEntity> patientadvice = new List<PatientInAdviceDisplayEntity>();
                                // Tracks the group of the last display row, so only runs of
                                // consecutive equal GroupIds merge.
                                string _strGroupId = "";
                                PatientInAdviceDisplayEntity adv = new PatientInAdviceDisplayEntity();

                                // Example: groups A, A, B give two rows, with the second A's
                                // content appended to the first A row after a newline. A, B, A
                                // gives three rows, because a group that reappears later is not
                                // merged back. A null GroupId throws at Equals and ends in
                                // General_Exception.
                                foreach (var _patientadviceentity in patientinadvicelist)
                                {
                                    if (_patientadviceentity.GroupId.Equals(_strGroupId))
                                    {
                                        adv.AdviceContents += "\n" + _patientadviceentity.AdContent;
                                    }
                                    else
                                    {
                                        _strGroupId = _patientadviceentity.GroupId;
                                        // The display row starts from the first entry of its
                                        // group. Later members only add their AdContent to
                                        // AdviceContents.
                                        adv = new PatientInAdviceDisplayEntity(_patientadviceentity);
                                        patientadvice.Add(adv);
                                    }
                            
                                }

                                // Items are copied into the bound collection only after grouping
                                // is complete, so the view never sees a half-merged row.
                                foreach (var advice in patientadvice)//last adv
                                {
                                    patient_advicedis.Add(advice);
                                }
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// 查询住院患者 最后体征 patid
        /// </summary>
        /// <param name="patId"></param>
        public async void GetHospLastSign(string patId)
        {
            // Builds lastSignDic from one response. Temperatures and their re-measurements are
            // reduced to a single entry, and all other signs are copied by key.
            try
            {
                resultFlag = (int)ErrorCode.success;
                dbApiMessage<ApiHospLastSign> result = await patientCenterApi.GetLastSignBypatid(patId, hospLastValues, AppGlobal.Token);
            
                if (result != null && result.Result != null)
                {
        
                        ApiHospLastSign entities = result.Result;

                        // These start as placeholder instances. A null Type afterwards means no
                        // entry of that kind was found.
                        ApiTemperature temp = new ApiTemperature();
                        ApiTemperature tempagain = new ApiTemperature();
                            
                        if (entities.LastTemperatures != null)
                        {
                            // When several entries share the "温度" or "复测温度" type, the last one in
                            // the response wins. Each other type is added by name, so a repeated
                            // type or a key already in the dictionary throws and ends in
                            // General_Exception.
                            foreach (var _temp in entities.LastTemperatures)
                            {
                                if (_temp.Type.Equals("温度"))
                                {
                                    temp = _temp;
                                }
                                else if (_temp.Type.Equals("复测温度"))
                                {
                                    tempagain = _temp;
                                }
                                else
                                {
                                    lastSignDic.Add(_temp.Type, _temp.Value.ToString());
                                }
                            }

                            //添加温度体征
                            if (temp.Type != null && tempagain.Type != null)//正常测量温度 与 复测温度都有值
                            {
                                if (temp.Date.Equals(tempagain.Date) && temp.Time.Equals(tempagain.Time))//复测温度与测量温度测量时间一致
                                {
                                    lastSignDic.Add(tempagain.Type, tempagain.Value.ToString());
                                }
                                else if (temp.Date.Equals(tempagain.Date))//正常测量温度 与 复测温度同一天
                                {
                                    // Same day: a normal reading whose Time compares lower (for
                                    // example, 08:00 against a re-measure at 10:00) means the
                                    // re-measure is newer, so the re-measured value is added.
                                    if (temp.Time.CompareTo(tempagain.Time) < 0)
                                    {
                                        lastSignDic.Add(tempagain.Type, tempagain.Value.ToString());
                                    }
                                    else//复测温度比测量温度早
                                    {
                                        lastSignDic.Add(temp.Type, temp.Value.ToString());
                                    }
                                }
                                else//正常测量温度 与 复测温度不在同一天
                                {
                                    // Different days: the Date comparison decides in the same way,
                                    // and the reading on the later date is kept.
                                    if (temp.Date.CompareTo(tempagain.Date) < 0)
                                    {
                                        lastSignDic.Add(tempagain.Type, tempagain.Value.ToString());
                                    }
                                    else//复测温度比测量温度早
                                    {
                                        lastSignDic.Add(temp.Type, temp.Value.ToString());
                                    }
                                }

                            }
                            else if (temp.Type != null)//只有正常温度测量
                            {
                                lastSignDic.Add(temp.Type, temp.Value.ToString());
                            }
                            else if (tempagain.Type != null)//只有复测温度测量
                            {
                                lastSignDic.Add(tempagain.Type, tempagain.Value.ToString());
                            }
                        }

                        //添加物理体征
                        if (entities.LastThermometers != null)
                        {
                            foreach (var _thermo in entities.LastThermometers)
                            {
                                // Thermometer entries are keyed by Code, not Type, so a Code equal
                                // to an existing key throws and ends in General_Exception.
                                lastSignDic.Add(_thermo.Code, _thermo.Value);
                            }
                        }

                     return;
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                // Set in finally, so the handler sees "lastmessage" on both success and failure.
                refreshType = "lastmessage";
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// Appends the signs to patientin_lastsign and copies them into lastSignDic.
        /// </summary>
        public async void GetHospLastSignNew(string patId)
        {
            try
            {
                resultFlag = (int)ErrorCode.success;
                dbApiMessage<List<ApiPatientSign>> result = await patientCenterApi.GetLastSignBypatidNew(patId, AppGlobal.Token);

                if (result != null && result.Result != null)
                {

                    foreach (var entity in result.Result)
                    {
                        // Appended without clearing, so a repeat call duplicates the list entries,
                        // though not the dictionary keys.
                        patientin_lastsign.Add(entity);          
                    }

                    // Iterates the whole collection, including entries from earlier calls. Keys
                    // already present are skipped, so neither a repeat call nor a duplicate
                    // VitalSignId throws, and the first value stored for a key is kept.
                    foreach (var sign in patientin_lastsign)
                    {
                        if (!lastSignDic.Keys.Contains(sign.VitalSignId))
                        {
                            lastSignDic.Add(sign.VitalSignId, sign.VitalSignValue);
                        }
                    }
                    return;
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                refreshType = "lastmessage";
                RefreshDataEvent();
            }
        }





        /// <summary>
        /// 查询住院患者 体温 项目 根据变量
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="value"></param>
        /// <param name="type"></param>
        public async void GetHospSevenSign(string patId, string value,string type)
        {
           
            // The type string selects which part of the response is kept: "1" appends temperatures
            // to sevenTemperature, "2" appends thermometers to sevenThermometer, and any other
            // value keeps nothing. Neither list is cleared first.
            try
            {
                resultFlag = (int)ErrorCode.success;
                dbApiMessage<ApiHospLastSign> result = await patientCenterApi.GetSevenSignBypatid(patId, value, type, AppGlobal.Token);
            
                if (result != null && result.Result != null)
                {
              
                    ApiHospLastSign entities = result.Result;

                    switch (type)
                    {
                        case "1":
                            if (entities.LastTemperatures != null)
                            {

                                foreach (var _temp in entities.LastTemperatures)
                                {
                                    sevenTemperature.Add(_temp);
                                }

                            }

                            break;
                        case "2":

                            if (entities.LastThermometers != null)
                            {
                                foreach (var _thermo in entities.LastThermometers)
                                {
                                    sevenThermometer.Add(_thermo);
                                }

                            }

                            break;

                        default:
                            break;
                    }


                    
                }
            }
            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                refreshType = "sevenmessage";
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// 查询住院患者 体征 项目 根据变量
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="age"></param>
        /// <param name="value"></param>
        public async void GetHospSevenSignNew(string patId, string age ,string value)
        {
           
            // Replaces sevenPatientSign only when a result arrives. On failure the previous view
            // object, possibly the empty one from the "zy" constructor, stays in place.
            try
            {
                resultFlag = (int)ErrorCode.success;
                dbApiMessage<ApiPatientSignView> result = await patientCenterApi.GetSevenSignBypatidNew(patId, age, value, AppGlobal.Token);

                if (result != null && result.Result != null)
                {

                    sevenPatientSign = result.Result;
         
                }
            }
            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                refreshType = "sevenmessage";
                RefreshDataEvent();
            }
        }
        /// <summary>
        /// 查询住院患者 住院患者附加信息
        /// </summary>
        /// <param name="patId"></param>
        public async void GetHospAddMessage(string patId)
        {
            // Keeps only the last record of the list. An empty list leaves hospaddinfo unchanged,
            // so the empty instance from the "zy" constructor survives.
            try
            {
                resultFlag = (int)ErrorCode.success;
                dbApiMessage<List<ApiPatientHospAddInfo>> result = await patientCenterApi.GetPatientOtherInfoById(patId, AppGlobal.Token);

                if (result != null && result.Result != null)
                {
                    
                        IList<ApiPatientHospAddInfo> entities = result.Result;

                        foreach (var _entity in entities)
                        {
                            hospaddinfo = _entity;
                        }

                    return;
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                refreshType = "addmessage";
                RefreshDataEvent();
            }
        }




        /// <summary>
        /// 根据 patid 病录类别 病录名称 最大数 加载病历记录
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="max"></param>
        public async void GetInMedicalRecord(string patId, string code, string name, string max)
        {
            // The URL is built by filling the four arguments into the
            // AppGlobal.patient_hosprecordurl template and appending it to AppGlobal.Host. This
            // request uses HttpWebRequest rather than the Refit client.
            string url = string.Format(AppGlobal.patient_hosprecordurl, patId, code, name, max);
            string uri = AppGlobal.Host + url;

            try
            {
                HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;

                HttpWebResponse response = (HttpWebResponse)await request.GetResponseAsync();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The record text comes from the mobile_info response header, not the body. If
                    // that header is missing, the indexer yields null and ToString throws, which
                    // lands in the catch below.
                    string _tempResult = WebUtility.UrlDecode(response.Headers["mobile_info"].ToString());

                    medicalRecord = _tempResult;
                    // Must run before the event, so the view reads list_inrecordinfo and
                    // medicalRecordDic already filled.
                    formatString(medicalRecord);//格式化病历
                    RefreshDataEvent();//需要立刻刷新UI界面显示
                    request.Abort();

                }
            }
            catch (Exception ex)//请求失败或缺少病历头
            {
                // This method maps the exception through ApiResultFlag.Of instead of the per-type
                // catches used elsewhere. It notifies the view here because it has no finally
                // block.
                resultFlag = ApiResultFlag.Of(ex);
                RefreshDataEvent();
            }
        }


        /// <summary>
        ///   住院患者 检验（types为1）， 检查（types为2）， 微生物（types为3）报告 
        /// </summary>
        /// <param name="patientType"></param>
        /// <param name="patId"></param>
        /// <param name="types">检验（1）， 检查（2）， 微生物（3）</param>
        /// <param name="page">页码</param>
        /// <param name="pageSize">显示记录数</param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        public async void GetPatientInReport(string patientType, string patId, string types, int page, int pageSize, string begin, string end)
        {
            // Clears the list first, so a failed request leaves it empty instead of showing the
            // previous results.
            resultFlag = (int)ErrorCode.success;
            patient_inreport_all.Clear();//清除缓存

            try
            {
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    // Dates are sent as empty strings, so begin and end do not reach the request.
                    // Only the page window and type select the rows.
                    dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport(patientType, patId, types, page, pageSize, "", "", AppGlobal.Token);
                
                    if (result != null && result.Result != null)
                    {
                        foreach (var entity in result.Result)
                        {
                            patient_inreport_all.Add(entity);
                        }

                        return;
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// 病历列表（病程）
        /// </summary>
        /// <param name="patid"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="page"></param>
        /// <param name="max"></param>

        public async void GetInMedicalRecordCourse(string patid, string code, string name, int page, int max)
        {
            // Appends converted entries to patient_inmedicalcourse without clearing. The list must
            // exist, and only the "medicalcourse" constructor creates it.
            try
            {
                resultFlag = (int)ErrorCode.success;
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    dbApiMessage<List<ApiMedicalRecordIn>> result = await patientCenterApi.GetInMedicalRecordCourse(patid, code, name, page, max, AppGlobal.Token);
                
                    if (result != null && result.Result != null)
                    {
                        foreach (var _entity in result.Result)
                        {
                            patient_inmedicalcourse.Add(new MedicalRecordInEntity(_entity));
                        }

                        return;
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
        }



        /// <summary>
        /// 门诊患者详细信息
        /// </summary>
        /// <param name="clinicNo"></param>
        /// <param name="registerNo"></param>
        public async void GetClinicPatientsDetail(string clinicNo, string registerNo)
        {

            try
            {
                resultFlag = (int)ErrorCode.success;
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    dbApiMessage<ApiClinicPatientDetail> result = await patientCenterApi.GetPatientOutDetail(clinicNo, registerNo, AppGlobal.Token);

                    if (result != null && result.Result != null)
                    {
                
            
                            ApiClinicPatientDetail entities = result.Result;

                            // The detail view object is rebuilt from the response.
                            outDetailModel = new PatientOutDetailEntity(entities);

                            // Replaced with a new empty collection, so rows added to the earlier
                            // instance no longer appear through this property.
                            patientout_infoentity = new ObservableCollection<PatientOutInfoEntity>();
                        

                        return;
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }

        }

        /// <summary>
        /// 门诊患者处方
        /// </summary>
        /// <param name="ClinicNo"></param>

        public async void GetClinicPatientRecipe(string ClinicNo)
        {

            try
            {
                resultFlag = (int)ErrorCode.success;
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    dbApiMessage<List<ApiClinicAdvice>> result = await patientCenterApi.GetClinicPatientRecipe(ClinicNo, AppGlobal.Token);

                    if (result != null && result.Result != null)
                    {
                       
                      
                            IList<ApiClinicAdvice> entities = result.Result;

                            // Appended without clearing, so a second call for the same clinic
                            // number duplicates the recipe list.
                            foreach (var entity in entities)
                            {
                                list_cliadvice.Add(entity);
                            }

                       
                        return;
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
        }




        /// <summary>
        /// 获取住院患者的待办
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="patId"></param>
        public async void GetPatientInMemo(string filter,string patId )
        {
            try
            {
                resultFlag = (int)ErrorCode.success;
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    dbApiMessage<ApiPatientInMemoo> result = await patientCenterApi.GetPatientInMemo(filter, patId, AppGlobal.Token);
                
                    if (result != null && result.Result != null)
                    {
                  
                            ApiPatientInMemoo entities = result.Result;

                            // A null Items list throws here and ends in General_Exception. The
                            // entries added so far stay in list_memotodo.
                            foreach (var entity in entities.Items)
                            {
                                list_memotodo.Add(new PatientInMemoTodoEntity(entity));
                            }
   
                        return;
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// 分页 刷新页面
        /// </summary>
        public async void RefreshCurrentInReport()
        {
            // Restarts paging for the current category: page 1, an emptied list, then one fetch of
            // ReportPageSize rows.
            resultFlag = (int)ErrorCode.success;
            ReportPage = 1;
            patient_inreport_all.Clear();//清除缓存
            ObservableCollection<ApiPatientInReport> data = new ObservableCollection<ApiPatientInReport>();
            try
            {
                // An unrecognised reportCurrent matches no case, so the list stays empty and the
                // event still fires.
                switch (reportCurrent)
                {
                    case "检验":
                        {
                            // The three cases differ only in the types argument: "1" for 检验, "2"
                            // for 检查, "3" for 微生物.
                            dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport("2", TagPatient.PatId, "1", ReportPage, ReportPageSize, "", "", AppGlobal.Token);
                            if (result != null && result.Result != null)
                            {
                              
                                foreach (var entity in result.Result)
                                {
                                    patient_inreport_all.Add(entity);
                                }
                            }
                            break;
                        }
                    case "检查":
                        {
                            //查询检查数据
                            dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport("2", TagPatient.PatId, "2", ReportPage, ReportPageSize, "", "", AppGlobal.Token);
                            if (result != null && result.Result != null)
                            {
                 
                                foreach (var entity in result.Result)
                                {
                                    patient_inreport_all.Add(entity);
                                }
                            }
                          
                            break;
                        }
                    case "微生物":
                        {
                            //查询微生物数据
                            dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport("2", TagPatient.PatId, "3", ReportPage, ReportPageSize, "", "", AppGlobal.Token);
                            if (result != null && result.Result != null)
                            {
                                foreach (var entity in result.Result)
                                {
                                    patient_inreport_all.Add(entity);
                                }
                            }
                          
                            break;
                        }
                }

            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// 加载下页数据 住院患者报告 分页加载
        /// </summary>
        /// <returns></returns>

        public async Task<bool> LoadNextPage()
        {

            // Incremented before the request and not rolled back, so a failed or empty fetch still
            // moves the page on. Exceptions are not caught here; they fault the returned Task, and
            // resultFlag is not updated.
            ReportPage++;

            switch (reportCurrent)
            {
                case "检验":
                    {
                        dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport("2", TagPatient.PatId, "1", ReportPage, ReportPageSize, "", "", AppGlobal.Token);
                        
                        if (result != null && result.Result != null)
                        {
                            foreach (var entity in result.Result)
                            {
                                patient_inreport_all.Add(entity);
                            }

                            int itemcounts = result.Result.Count;

                            // Returns true whenever the response holds a list, even an empty one.
                            // The row count is read but plays no part in the result, and no
                            // RefreshDataEvent is raised.
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                        
                    }
                case "检查":
                    {
                        //查询检查数据
                        dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport("2", TagPatient.PatId, "2", ReportPage, ReportPageSize, "", "", AppGlobal.Token);
                        if (result != null && result.Result != null)
                        {
                            foreach (var entity in result.Result)
                            {
                                patient_inreport_all.Add(entity);
                            }

                            int itemcounts = result.Result.Count;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                       

                    }
                case "微生物":
                    {
                        //查询微生物数据
                        dbApiMessage<List<ApiPatientInReport>> result = await patientCenterApi.GetPatientInReport("2", TagPatient.PatId, "3", ReportPage, ReportPageSize, "", "", AppGlobal.Token);
                        if (result != null && result.Result != null)
                        {
                            foreach (var entity in result.Result)
                            {
                                patient_inreport_all.Add(entity);
                            }

                            int itemcounts = result.Result.Count;

                            return true;
                        }
                        else
                        {
                            return false;
                        }


                    }
               default:
                    // Unknown categories return false without a request, although ReportPage has
                    // already been advanced.
                    return false;
            }

         
        }





        /// <summary>
        /// 刷新病程记录页面
        /// </summary>
        public async void RefreshDataMediacl()
        {
            // Resets to page 0, then fetches that page into a fresh collection rather than
            // clearing the bound one.
            MedicalPage = 0;

            resultFlag = (int)ErrorCode.success;

            ObservableCollection<MedicalRecordInEntity> data = new ObservableCollection<MedicalRecordInEntity>();

            try
            {
                dbApiMessage<List<ApiMedicalRecordIn>> result = await patientCenterApi.GetInMedicalRecordCourse(TagPatient.PatId, TagMedical.Code, TagMedical.Name, MedicalPage, MedicalPageSize, AppGlobal.Token);
             
                if (result != null && result.Result != null)
                {
                   
                    foreach (var _entity in result.Result)
                    {
                        data.Add(new MedicalRecordInEntity(_entity));
                    }
                      
                }
                // The bound collection is swapped only when rows came back. An empty or failed
                // result keeps the entries already shown.
                if (data.Count > 0)
                {
                    patient_inmedicalcourse = data;
                }
              
                return;
               

            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag =(int)ErrorCode.GatewayTimeout ;
                }

                return;//返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }
       
        }

        /// <summary>
        /// 加载下一页病程记录
        /// </summary>
        /// <returns></returns>
        public async Task<bool> LoadMedicalNextPage()
        {
            // Advanced before the request and kept on failure, so a retry asks for the following
            // page.
            MedicalPage++;

            resultFlag = (int)ErrorCode.success;

            try
            {
                dbApiMessage<List<ApiMedicalRecordIn>> result = await patientCenterApi.GetInMedicalRecordCourse(TagPatient.PatId, TagMedical.Code, TagMedical.Name, MedicalPage, MedicalPageSize, AppGlobal.Token);
              
                if (result != null && result.Result != null)
                {
                   
                        
                            foreach (var _entity in result.Result)
                            {
                                // Appends to the existing collection. This method raises no
                                // RefreshDataEvent; the true or false result is its only signal.
                                patient_inmedicalcourse.Add(new MedicalRecordInEntity(_entity));
                            }

                          return true;
                }
                return false;
            }
            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return false;//同样返回用于刷新页面
            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return false;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return false;
            }
            
        }


        /// <summary>
        /// Splits records by type into four chart series. Types other than the four named cases are
        /// dropped.
        /// </summary>
        public void GetTempData(List<ApiTemperature> items)
        {
            // collections of vital signs
            List<CategoricalData> data0 = new List<CategoricalData>();
            List<CategoricalData> data1 = new List<CategoricalData>();
            List<CategoricalData> data2 = new List<CategoricalData>();
            List<CategoricalData> data3 = new List<CategoricalData>();

            String tempValue = "";

            // Each value goes through "0.0" formatting and is parsed back, so it is kept at one
            // decimal place; for example, 36.54 becomes 36.5.
            foreach (ApiTemperature apitem in items)
            {
                switch (apitem.Type)
                {
                    case "温度":
                        tempValue = ((double)apitem.Value).ToString("0.0");
                        data0.Add(new CategoricalData { Value = Convert.ToDouble(tempValue), Category = apitem.RecordDate.ToString() });
                        break;

                    // Breath values go to data2 and pulse values to data1. The assignments after
                    // the loop keep that pairing with DataBreathT and DataPluseT.
                    case "呼吸":

                        tempValue = ((double)apitem.Value).ToString("0.0");
                        data2.Add(new CategoricalData { Value = Convert.ToDouble(tempValue), Category = apitem.RecordDate.ToString() });
                        break;

                    case "脉搏":

                        tempValue = ((double)apitem.Value).ToString("0.0");
                        data1.Add(new CategoricalData { Value = Convert.ToDouble(tempValue), Category = apitem.RecordDate.ToString() });
                        break;

                    case "血压":
                        tempValue = ((double)apitem.Value).ToString("0.0");
                        data3.Add(new CategoricalData { Value = Convert.ToDouble(tempValue), Category = apitem.RecordDate.ToString() });
                        break;
                }

            }

            // The series are replaced, not appended, so each call shows only the records passed
            // in.
            DataTempT = data0;
            DataBreathT = data2;
            DataPluseT = data1;
            DataPressureT = data3; 

            RefreshDataEvent();
        }


        /// <summary>
        /// 解析病历内容
        /// </summary>
        /// <param name="str"></param>
        private void formatString(string str)//主要处理病历信息
        {
            //处理成元组
            string patn = @"<p>[\s\S]*?</p>"; 

            Regex r = new Regex(patn, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);

            // The lazy pattern makes each <p>…</p> block a separate match, in either letter case
            // and across line breaks.
            MatchCollection mc = r.Matches(str);

            string info = string.Empty;
            string[] tempStringArr = new string[] { "", "" };
            int _index = 0;
            foreach (Match m in mc)//单条数据
            {
              
                info = m.ToString();

                // Strips the 3-character opening tag and the 4-character closing tag. For
                // "<p>Name|Value</p>" (17 characters) this is Substring(3, 10), giving
                // "Name|Value".
                info = info.Substring(3, info.Length - 7);

                // Splits at the first "|" only, so "A|B|C" gives the key "A" and the value "B|C".
                // A block with no "|" gives -1, Substring throws ArgumentOutOfRangeException, and
                // the caller's catch handles it.
                _index = info.IndexOf("|");

                tempStringArr[0] = info.Substring(0, _index);

                tempStringArr[1] = info.Substring(_index + 1);

                // The list gets the entry before the dictionary does. When a repeated label makes
                // Add throw, the list holds one more entry than the dictionary.
                list_inrecordinfo.Add(new PatientInRecordEntity(tempStringArr[0], tempStringArr[1]));

                medicalRecordDic.Add(tempStringArr[0], tempStringArr[1]);

            }



        }





        /// <summary>
        /// 门诊病人 检验检查 数据获取
        /// </summary>
        /// <param name="mzh"></param>
        /// <param name="type"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <param name="days"></param>
        /// <param name="types"></param>
        public async void GetClinicObservation(string mzh, int type, string page, string pageSize, int days, string types)
        {
            // Appends matches to patientout_observation without clearing. The jy and jc
            // constructors create that list and make the first call.
            try
            {
                resultFlag = (int)ErrorCode.success;
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    dbApiMessage<List<ApiClinicObservation>> result = await patientCenterApi.GetClinicPatientObservation(mzh, type, page, pageSize, days, types, AppGlobal.Token);

                    if (result != null && result.Result != null)
                    {

                            foreach (var entity in result.Result)
                            {
                                patientout_observation.Add(entity);
                            }


                        return;
                    }
                }
            }

            catch (Refit.ApiException e)
            { //返回401（无效凭据） ／ 504（网关超时）
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return;
                }
                else if (e.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

                return;//同样返回用于刷新页面

            }
            catch (WebException e)//请求超时
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return;
            }
            catch (Exception e)//其他错误 解析错误/返回数据为空
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return;
            }
            finally
            {
                RefreshDataEvent();
            }

        }

        /// <summary>
        /// Adds the patient on the server, then saves locally only when the server answers with
        /// MessageType "0". The return value is the local save's result, or 0 when nothing was
        /// saved. resultFlag is not touched.
        /// </summary>
        public async Task<int> AttentionPatientAdd(PatientFavor entity)
        {
           int savedRows = 0;
            List<PatientFavor> _tempModelList = new List<PatientFavor>();
            // The API takes a list, so the single entity is wrapped in a one-element list.
            _tempModelList.Add(entity);
            try
            {
                dbApiMessage<List<PatientFavor>> result = await patientCenterApi.AttentionPatientAdd(_tempModelList, AppGlobal.Token);
                if (result != null && result.MessageType.Equals("0"))
                {
                    savedRows = App.Database.SavePatientFavor(entity.ParseTodb());
                }
            }
            catch (Refit.ApiException e)
            {
                // Only an ApiException whose reason phrase is exactly "Unauthorized" shows a
                // toast. Every other failure, including a null MessageType, is swallowed and
                // returns 0.
                if (e.ReasonPhrase.Equals("Unauthorized"))
                {
                    ShowToast(ToastNotificationType.Error, "用户登录异常，请重新登录");
                }
            }
            catch (Exception e)
            {
            }
            return savedRows;
        }

        /// <summary>
        /// Mirrors AttentionPatientAdd for removal: the local record is removed only after the
        /// server answers "0", and the number of removed rows is returned.
        /// </summary>
        public async Task<int> AttentionPatientdelete(PatientFavor entity)
        {
           int removedRows = 0;
            List<PatientFavor> _tempModelList = new List<PatientFavor>();
            _tempModelList.Add(entity);
            try
            {
                dbApiMessage<string> result = await patientCenterApi.AttentionPatientdelete(_tempModelList, AppGlobal.Token);
                if (result != null && result.MessageType.Equals("0"))
                {
                    removedRows = App.Database.RemovePatientFavor(entity.ParseTodb());
                }
            }
            catch (Refit.ApiException e)
            {
                if (e.ReasonPhrase.Equals("Unauthorized"))
                {
                    ShowToast(ToastNotificationType.Error, "用户登录异常，请重新登录");
                }
            }
            catch (Exception e)
            {
            }

            return removedRows;
        }

        /// <summary>
        /// Fire-and-forget: callers do not wait for the toast. The title is "操作 " followed by the
        /// lowercased type name, for example "操作 error", and the toast is given a one-second
        /// duration.
        /// </summary>
        async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }


    }
}
