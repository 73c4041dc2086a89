/*
 * Loads a patient's record elements from PatientCenterApiService into an observable collection and
 * sets resultFlag to an ErrorCode value for the outcome. When loading finishes, it raises
 * RefreshDataEvent on success and on every failure path. A page subscribes to the event, calls
 * GetListEmrElementByPatId, and reads resultFlag and listEmrElement in its handler.
 */
using Acr.UserDialogs;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System;
using System.Collections.ObjectModel;
using System.Net;

namespace PocketDoctor
{
    public class MedicalRecordViewModel
    {
        public delegate void RefreshDataDelegate();
        public event RefreshDataDelegate RefreshDataEvent;

        PatientCenterApiService api = new PatientCenterApiService();

        /// <summary>
        /// Items are only appended here and never removed, so a second load for the same patient
        /// adds the same elements again.
        /// </summary>
        public ObservableCollection<EmrElement> listEmrElement;

        public MedicalRecordViewModel()
        {
            listEmrElement = new ObservableCollection<EmrElement>();
        }

        /// <summary>
        /// 返回值标记位 0-成功
        /// </summary>
        public int resultFlag { get; set; }


        /// <summary>
        /// The method is async void, so callers cannot await it. RefreshDataEvent is the only
        /// signal that it has finished.
        /// </summary>
        public async void GetListEmrElementByPatId(string patid)
        {
            try
            {
                // The flag is reset first so that a failure from an earlier call does not carry
                // over to this one.
                resultFlag = (int)ErrorCode.success;

                // The loading dialog is disposed when the block exits, including when an exception
                // leaves it.
                using (var loadIndicator = UserDialogs.Instance.Loading("加载中"))
                {
                    var result = await api.GetEmrElement(patid);

                    // If the reply or its Result is null, the collection is left unchanged and the
                    // flag stays at success.
                    if (result != null && result.Result != null)
                    {
                        foreach (var item in result.Result)
                        {
                            listEmrElement.Add(item);
                        }
                    }
                }
            }
            catch (Refit.ApiException ex)
            {
                if (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (ex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (WebException exWeb)
            {
                // Only a connection failure maps to Other_Exception. Every other web error status
                // falls through to General_Exception.
                if (exWeb.Status == WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // At least one handler must be subscribed before the load starts, because invoking
                // an event with no subscribers throws.
                RefreshDataEvent.Invoke();
            }
        }
    }
}
