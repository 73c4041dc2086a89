/*
 * Loads consultation lists and single-consultation details for the current doctor or department
 * and exposes them as observable collections for binding. The list constructor maps a page title
 * to one of four query kinds, stored in currentType, and starts the first page; GetConsultation
 * reloads from scratch, RefreshCurrent resets paging, and LoadNextPage appends further pages. The
 * loaders record their outcome in resultFlag as an ErrorCode value instead of throwing.
 * GetConsultation and GetConsultationDetail cannot be awaited and report completion through
 * RefreshDataEvent, so a page reads resultFlag and the collections in its handler; LoadNextPage
 * returns a bool instead and raises no event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System.Net;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Connectivity.Plugin;
using Acr.UserDialogs;
using Toasts.Forms.Plugin.Abstractions;
using Refit;

namespace PocketDoctor
{
    public class ConsultationViewModel
    {
        /// <summary>
        /// Rows read from the local database at construction; only the first row is kept in
        /// userInfo, so the list constructor needs at least one stored user.
        /// </summary>
        List<dbUserInfo> listUserInfo;
        dbUserInfo userInfo;

        /// <summary>
        /// Created only by the list constructor and only for one of its four known titles; the
        /// detail constructor leaves it null.
        /// </summary>
        public ObservableCollection<ConsultationEntity> listConsultation { get; set; }
        public ObservableCollection<ConsultationDetailEntity> listConsulDetail { get; set; }

        public ApiConsultationDetail apiApplyEntity;
        /// <summary>
        /// One of consultation, apply, invit or receive; it selects the endpoint in both
        /// GetConsultation and LoadNextPage, and stays null when the title matches none of the
        /// four.
        /// </summary>
        public string currentType{get;set;}

        /// <summary>
        /// Rows requested per page, passed to every list endpoint.
        /// </summary>
        int pagesize = 20;

        /// <summary>
        /// Zero-based page index: 0 for the first load, advanced by LoadNextPage and reset by
        /// RefreshCurrent.
        /// </summary>
        int consultationPage;

        /// <summary>
        /// Status filter captured at construction and reused by RefreshCurrent and LoadNextPage,
        /// which take no status parameter.
        /// </summary>
        string applyStatus;

        IApplicationApi applicationApi = RestService.For<IApplicationApi>(AppGlobal.GetHttpclient());
        IEmployConsultationApi consultationApi = RestService.For<IEmployConsultationApi>(AppGlobal.GetHttpclient());

        /// <summary>
        /// Last outcome as an ErrorCode cast to int; reset to success at the start of each load and
        /// overwritten by the error branches.
        /// </summary>
        public int resultFlag;
        public ApplicationService applicationService = new ApplicationService();

        /// <summary>
        /// Titles are compared as exact strings; the department titles pass deptcode and deptname
        /// on, while the doctor titles pass empty strings, which their branches in GetConsultation
        /// never use.
        /// </summary>
        public ConsultationViewModel(string title,string deptcode,string deptname, string applystatus)
        {
            listUserInfo = App.Database.GetUserInfo();
            userInfo = listUserInfo[0];
            this.applyStatus = applystatus;

            if (title == "请他科会诊-科室")
            {
                currentType = "consultation";
                listConsultation = new ObservableCollection<ConsultationEntity>();
                GetConsultation(deptcode, deptname, consultationPage, pagesize, applystatus);
            }
            else if (title == "申请会诊-医生")
            {
                currentType = "apply";
                listConsultation = new ObservableCollection<ConsultationEntity>();
                GetConsultation("", "", consultationPage, pagesize, applystatus);
            }
            else if (title == "接收会诊-医生")
            {
                currentType = "invit";
                listConsultation = new ObservableCollection<ConsultationEntity>();
                GetConsultation("", "", consultationPage, pagesize, applystatus);
            }
            else if (title == "接收会诊-科室")
            {
                currentType = "receive";
                listConsultation = new ObservableCollection<ConsultationEntity>();
                GetConsultation(deptcode, deptname, consultationPage, pagesize, applystatus);
            }
        }

        /// <summary>
        /// Detail constructor: only listConsulDetail is created and loaded, while the list,
        /// userInfo and currentType stay unset.
        /// </summary>
        public ConsultationViewModel(ConsultationEntity entity)
        {
            listConsulDetail = new ObservableCollection<ConsultationDetailEntity>();
            GetConsultationDetail(entity.Conno, entity.Zyh);
        }

        /// <summary>
        /// The list is emptied first, then the branch for currentType fills it and raises
        /// RefreshDataEvent from finally, so the event fires after every outcome, including the
        /// early return on a 401, because finally still runs on return.
        /// </summary>
        public async void GetConsultation(string deptcode,string deptname,int page,int pagesize,string applyStatus)
        {
            var load = UserDialogs.Instance;

            // Builds a new client for this call; this local hides the field of the same name.
            var consultationApi = RestService.For<IEmployConsultationApi>(AppGlobal.GetHttpclient());
            listConsultation.Clear();
            // Starts from success so a handler sees success unless a catch below overwrites it; a
            // null result or an empty row list also counts as success.
            resultFlag = (int)ErrorCode.success;

            switch (currentType)
            {
                case "consultation":
                    // The loading overlay is disposed at the end of this using block, after
                    // finally has already raised RefreshDataEvent.
                    using (load.Loading("加载中"))
                    {
                        try
                        {
                            var Result = await consultationApi.GetMyDeptMobileConsultation(deptcode, deptname, page, pagesize, applyStatus, AppGlobal.UA, AppGlobal.Token);
                            if (Result != null && Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                            }
                        }
                        catch (ApiException apiexe)
                        {
                            // A 401 is recorded as unauthorized and ends the method; otherwise a
                            // 504 maps to GatewayTimeout and every other HTTP error to
                            // General_Exception.
                            if (apiexe.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                resultFlag = (int)ErrorCode.unauthorized;
                                return;
                            }

                            if (apiexe.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                            {
                                resultFlag = (int)ErrorCode.GatewayTimeout;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                            }
                            
                        }
                        catch (WebException weexe)
                        {
                            // A transport timeout maps to Other_Exception and other web failures
                            // to General_Exception; the apply and receive branches repeat these
                            // mappings.
                            if (weexe.Status == WebExceptionStatus.Timeout)
                            {
                                resultFlag = (int)ErrorCode.Other_Exception;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                            }
                        }
                        catch (Exception exe)
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                        finally
                        {
                            RefreshDataEvent.Invoke();
                        }
                    }
                    break;
                // The doctor's own applications; this endpoint takes no department, and success is
                // set again after filling, matching the initial value.
                case "apply":
                    using (load.Loading("加载中"))
                    {
                        try
                        {
                            var Result = await consultationApi.GetMobileConsultationApplyToMe(page, pagesize, applyStatus, AppGlobal.UA, AppGlobal.Token);
                            if (Result != null && Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                                resultFlag = (int)ErrorCode.success;
                            }
                        }
                        catch (ApiException apiexe)
                        {
                            if (apiexe.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                resultFlag = (int)ErrorCode.unauthorized;
                                return;
                            }

                            if (apiexe.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                            {
                                resultFlag = (int)ErrorCode.GatewayTimeout;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                            }

                        }
                        catch (WebException weexe)
                        {
                            if (weexe.Status == WebExceptionStatus.Timeout)
                            {
                                resultFlag = (int)ErrorCode.Other_Exception;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                            }
                        }
                        catch (Exception exe)
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                        finally
                        {
                            RefreshDataEvent.Invoke();
                        }
                    }
                    break;
                // The invited-to-me endpoint takes no UA argument, and this branch maps both HTTP
                // errors other than 401 and 504 and every other exception, web failures included,
                // to Other_Exception rather than General_Exception.
                case "invit":
                    using (load.Loading("加载中"))
                    {
                        try
                        {
                            var Result = await consultationApi.GetMobileConsultationInvitedToMe(page, pagesize, applyStatus, AppGlobal.Token);
                            if (Result != null && Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                            }
                        }
                        catch (ApiException apiexe)
                        {
                            if (apiexe.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                resultFlag = (int)ErrorCode.unauthorized;
                                return;
                            }

                            if (apiexe.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                            {
                                resultFlag = (int)ErrorCode.GatewayTimeout;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.Other_Exception;
                            }
                        }
                        catch (Exception exe)
                        {
                            resultFlag = (int)ErrorCode.Other_Exception;
                        }
                        finally
                        {
                            RefreshDataEvent.Invoke();
                        }
                    }
                    break;
                // Consultations the department was invited to; its error mapping matches the
                // consultation branch.
                case "receive":
                    using (load.Loading("加载中"))
                    {
                        try
                        {
                            var Result = await consultationApi.GetMyDeptMobileConsultationInvited(deptcode, deptname, page, pagesize, applyStatus, AppGlobal.UA, AppGlobal.Token);
                            if (Result != null && Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                            }
                        }
                        catch (ApiException apiexe)
                        {
                            if (apiexe.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                resultFlag = (int)ErrorCode.unauthorized;
                                return;
                            }

                            if (apiexe.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                            {
                                resultFlag = (int)ErrorCode.GatewayTimeout;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                            }
                        }
                        catch (WebException weexe)
                        {
                            if (weexe.Status == WebExceptionStatus.Timeout)
                            {
                                resultFlag = (int)ErrorCode.Other_Exception;
                            }
                            else
                            {
                                resultFlag = (int)ErrorCode.General_Exception;
                            }
                        }
                        catch (Exception exe)
                        {
                            resultFlag = (int)ErrorCode.General_Exception;
                        }
                        finally
                        {
                            RefreshDataEvent.Invoke();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Appends each detail row without clearing listConsulDetail, so a second call on the same
        /// instance adds to the rows of the first; errors are mapped as in the invit branch.
        /// </summary>
        public async void GetConsultationDetail(string conno,string zyh)
        {
            var load = UserDialogs.Instance;
            
            using (load.Loading("加载中"))
            {
                try
                {
                    resultFlag = (int)ErrorCode.success;
                    // The endpoint takes zyh first and conno second, the reverse of this method's
                    // parameter order.
                    var Result = await consultationApi.GetConsultationApplyDetail(zyh, conno,AppGlobal.UA,AppGlobal.Token);
                    if (Result != null && Result.Result != null)
                    {
                        foreach (var item in Result.Result)
                        {
                            listConsulDetail.Add(new ConsultationDetailEntity(item));
                        }
                    }
                }
                catch (ApiException apiexe)
                {
                    if (apiexe.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        resultFlag = (int)ErrorCode.unauthorized;
                        return;
                    }

                    if (apiexe.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    {
                        resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    else
                    {
                        resultFlag = (int)ErrorCode.Other_Exception;
                    }
                }
                catch (Exception exe)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                finally
                {
                    RefreshDataEvent.Invoke();
                }
            }
        }

        /// <summary>
        /// 刷新会诊列表
        /// </summary>
        public void RefreshCurrent(string deptcode, string deptname)
        {
            // The page index goes back to 0, so a later LoadNextPage asks for page 1 again;
            // GetConsultation clears the list as well.
            consultationPage = 0;
            listConsultation.Clear();
            GetConsultation(deptcode, deptname, consultationPage, pagesize, applyStatus);
        }

        /// <summary>
        /// 会诊列表下拉刷新
        /// </summary>
        /// <returns></returns>
        public async Task<bool> LoadNextPage(string deptcode, string deptname)
        {
            // Advances the page before requesting it, so after the first load of page 0 the first
            // call fetches page 1, and the counter stays advanced whether or not the request
            // succeeds. Unlike GetConsultation, this shows no loading dialog, raises no
            // RefreshDataEvent and appends rather than clearing.
            resultFlag = (int)ErrorCode.success;
            consultationPage++;
            try
            {
                // When currentType is null, this Equals call throws, and the general catch turns
                // that into Other_Exception and false.
                if (currentType.Equals("consultation"))
                {
                        var Result = await consultationApi.GetMyDeptMobileConsultation(deptcode, deptname, consultationPage, pagesize, applyStatus, AppGlobal.UA, AppGlobal.Token);
                        if (Result != null)
                        {
                            // True means a non-null row list arrived, even an empty one; false
                            // means the response or its list was null.
                            if (Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return false;
                }
                else if (currentType.Equals("apply"))
                {
                        var Result = await consultationApi.GetMobileConsultationApplyToMe(consultationPage, pagesize, applyStatus, AppGlobal.UA, AppGlobal.Token);
                        if (Result != null)
                        {
                            if (Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return false;
                }
                else if (currentType.Equals("receive"))
                {
                        var Result = await consultationApi.GetMyDeptMobileConsultationInvited(deptcode, deptname, consultationPage, pagesize, applyStatus, AppGlobal.UA, AppGlobal.Token);
                        if (Result != null)
                        {
                            if (Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return false;
                }
                else if (currentType.Equals("invit"))
                {
                        var Result = await consultationApi.GetMobileConsultationInvitedToMe(consultationPage, pagesize, applyStatus, AppGlobal.Token);
                        if (Result != null)
                        {
                            if (Result.Result != null)
                            {
                                foreach (var item in Result.Result)
                                {
                                    listConsultation.Add(new ConsultationEntity(item));
                                }
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return false;
                }
                else
                {
                    // Reached only for a currentType that is set but matches none of the four
                    // kinds.
                    return false;
                }
            
            }
            catch (ApiException apiexe)
            {
                // A 401 or 504 sets resultFlag; other HTTP errors return false with resultFlag
                // still success, so only the return value shows that failure.
                if (apiexe.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                    return false;
                }

                if (apiexe.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                    return false;
                }

                return false;
            }
            catch (Exception exe)
            {
                // Failures that are not HTTP errors, network errors included, are reported as
                // Other_Exception.
                resultFlag = (int)ErrorCode.Other_Exception;
                return false;
            }
        }

        /// <summary>
        /// Shows a one-second toast whose title is "操作 " plus the lowercased type name, for example
        /// "操作 warning" for a warning.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }

        public delegate void RefreshDataDelegate();
        /// <summary>
        /// Raised after GetConsultation and GetConsultationDetail finish; it is invoked directly,
        /// so a handler must be attached before the awaited request completes.
        /// </summary>
        public event RefreshDataDelegate RefreshDataEvent;

    }
}
