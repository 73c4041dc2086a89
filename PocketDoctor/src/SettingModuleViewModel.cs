/*
 * Keeps a user's home-screen module choices in step between the server and the device. The
 * constructor builds a Refit client and starts GetModelSetting. That method pulls the saved JSON,
 * keeps only the enabled modules in list_display, stores them locally, then raises
 * RefreshDataEvent with resultFlag saying how the load went. SortModule marks each menu in
 * list_menus as enabled or not from those display rows. SaveModelSetting serializes list_menus
 * back to the server, so it sends only what SortModule last produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Toasts.Forms.Plugin.Abstractions;
using Acr.UserDialogs;
using Refit;
using System.Net;

namespace PocketDoctor
{
    /// <summary>
    /// 模块配置ViewModel
    /// </summary>
    public class SettingModuleViewModel
    {
        /// <summary>
        /// 代理
        /// </summary>
        public delegate void delegateRefresh();

        /// <summary>
        /// 刷新数据事件
        /// </summary>
        public event delegateRefresh RefreshDataEvent;

        /// <summary>
        /// Refit client for the member endpoints, built once in the constructor on the app's shared
        /// HttpClient and used by every load and save here.
        /// </summary>
        public IMemberService memapi;

        /// <summary>
        /// 请求结果标志位
        /// </summary>
        public int resultFlag = (int)ErrorCode.success;

        public SettingModuleViewModel()
        {
            // GetModelSetting is async void and not awaited, so the constructor returns once it
            // first awaits and results come back later through RefreshDataEvent; the list fields
            // are already set because field initializers run before this body.
            this.memapi = RestService.For<IMemberService>(AppGlobal.GetHttpclient());

            //获取用户模块配置
            GetModelSetting();
        }

        /// <summary>
        /// 保存用户模块配置
        /// </summary>
        public async void SaveModelSetting()
        {
            //封装json数据
            List<ModuleEntity> _models = new List<ModuleEntity>();
            // Each menu row becomes one JSON object and SortId travels as ratecount; if SortModule
            // was never called, list_menus is empty and the string sent is "[]".
            foreach (dbUserMenu _item in list_menus)
            {
                ModuleEntity _entity = new ModuleEntity();
                _entity.name = _item.Name;
                _entity.actived = _item.Actived;
                _entity.ratecount = _item.SortId;
                _models.Add(_entity);
            }

            string _setting = Newtonsoft.Json.JsonConvert.SerializeObject(_models);

            try
            {
                // The reply is not inspected beyond awaiting it; any exception, network or HTTP,
                // ends in a one-second error toast.
                var _result = (await memapi.UpdateUserPage(_setting, AppGlobal.Token)).Result;
            }
            catch (Exception e)
            {
                ShowToast(ToastNotificationType.Error, "模块配置更新失败", 1000);
            }

        }

        /// <summary>
        /// 弹出消息提示
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="ms"></param>
        async private void ShowToast(ToastNotificationType type, string msg, Int32 ms)
        {
            var notificator = DependencyService.Get<IToastNotificator>();
            // The enum name is lower-cased after the prefix, e.g. ToastNotificationType.Error
            // gives the title "操作 error".
            string title = "操作 " + type.ToString().ToLower();

            await notificator.Notify(type, title, msg, TimeSpan.FromMilliseconds(ms), null);
        }

        /// <summary>
        /// 获取用户模块配置
        /// </summary>
        public async void GetModelSetting()
        {
            // The loading dialog stays up until the using block ends, which is after the finally
            // has raised RefreshDataEvent.
            using (UserDialogs.Instance.Loading("获取中"))
            {
                try
                {
                    var _result = await memapi.GetUserPage(AppGlobal.Token);

                    //service return success
                    if (_result != null && _result.Result != null)
                    {
                        // Setting holds the JSON array that SaveModelSetting wrote; only entries
                        // with actived equal to 1 become display rows, and list_display is never
                        // cleared, so a second call appends to the rows of the first.
                        List<ModuleEntity> _modules = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ModuleEntity>>(_result.Result.Setting);
                        foreach (ModuleEntity _item in _modules)
                        {
                            if (_item.actived == 1)
                            {
                                list_display.Add(new dbModuleDisplay
                                {
                                    ModuleName = _item.name,
                                    AddTime = DateTime.Now
                                });
                            }
                        }

                        App.Database.InsertAllModDisplay(list_display);
                    }

                    // resultFlag codes for RefreshDataEvent handlers: 0 success (also when the
                    // reply or its Result is null), 1 unauthorized, 2 gateway timeout, 3
                    // WebException, 4 any other exception.
                    this.resultFlag = (int)ErrorCode.success;
                }
                catch (ApiException apie)
                {
                    // Any other HTTP status counts as any other exception (4).
                    if (apie.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        this.resultFlag = (int)ErrorCode.unauthorized;
                    }
                    else if (apie.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        this.resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    else
                    {
                        this.resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (WebException ex)
                {
                    this.resultFlag = (int)ErrorCode.Other_Exception;
                }
                catch (Exception ex)
                {
                    this.resultFlag = (int)ErrorCode.General_Exception;

                }
                finally
                {
                    // Raised on every outcome, so handlers must check resultFlag before relying on
                    // list_display.
                    this.RefreshDataEvent();
                }
            }
            
        }

        /// <summary>
        /// 获取测试用户模块配置
        /// </summary>
        public async void GetModelSettingTemp()
        {
            using (UserDialogs.Instance.Loading("获取中"))
            {
                try
                {
                    var _result = await memapi.GetUserPage(AppGlobal.Token);

                    //service return success
                    if (_result != null && _result.Result != null)
                    {
                        List<ModuleEntity> _modules = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ModuleEntity>>(_result.Result.Setting);
                        foreach (ModuleEntity _item in _modules)
                        {
                            if (_item.actived == 1)
                            {
                                list_display.Add(new dbModuleDisplay
                                {
                                    ModuleName = _item.name,
                                    AddTime = DateTime.Now
                                });

                                // A separate object from the one added to list_display is saved,
                                // one database call per enabled module instead of the single batch
                                // insert GetModelSetting makes.
                                App.Database.SaveModDisplay(new dbModuleDisplay
                                {
                                    ModuleName = _item.name,
                                    AddTime = DateTime.Now
                                });
                            }
                        }
                    }

                    this.resultFlag = (int)ErrorCode.success;
                }
                catch (ApiException apie)
                {
                    if (apie.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        this.resultFlag = (int)ErrorCode.unauthorized;
                        this.RefreshDataEvent();
                    }
                    else if (apie.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        this.resultFlag = (int)ErrorCode.GatewayTimeout;
                    }
                    else
                    {
                        this.resultFlag = (int)ErrorCode.General_Exception;
                    }
                }
                catch (WebException ex)
                {
                    this.resultFlag = (int)ErrorCode.Other_Exception;
                }
                catch (Exception ex)
                {
                    this.resultFlag = (int)ErrorCode.General_Exception;

                }
                finally
                {
                    this.RefreshDataEvent();
                }
            }

        }

        /// <summary>
        /// 模块菜单排序
        /// </summary>
        /// <param name="menus"></param>
        /// <param name="displays"></param>
        /// <returns></returns>
        public void SortModule(List<dbUserMenu> menus, List<dbModuleDisplay> displays)
        {
            List<dbUserMenu> _menus = new List<dbUserMenu>();

            foreach (dbUserMenu _menu in menus)
            {
                string _name = _menu.Name;
                // Names match exactly and case-sensitively; if displays holds a name twice the
                // first row wins, and each menu scans the whole displays list.
                dbModuleDisplay _display = displays.Where(c => c.ModuleName == _name).FirstOrDefault();

                if (_display != null)
                {
                    // A matched menu is enabled and takes SortId from the row's RateCount; an
                    // unmatched one is disabled but keeps its old SortId. E.g. menus A, B, C with
                    // a display row only for B give Actived 0, 1, 0.
                    _menu.Actived = 1;
                    _menu.SortId = _display.RateCount; 
                }
                else
                {
                    _menu.Actived = 0;
                }

                _menus.Add(_menu);
            }

            // Nothing is reordered: the same menu objects are changed in place and kept in input
            // order, so the caller's menus list sees the new Actived and SortId values too.
            this.list_menus = _menus;
        }

        /// <summary>
        /// 测试模块菜单排序
        /// </summary>
        /// <param name="menus"></param>
        /// <param name="displays"></param>
        /// <returns></returns>
        public void SortModuleTemp(List<dbUserMenu> menus, List<dbModuleDisplay> displays)
        {
            List<dbUserMenu> _menus = new List<dbUserMenu>();

            foreach (dbUserMenu _menu in menus)
            {
                string _name = _menu.Name;
                dbModuleDisplay _display = displays.Where(c => c.ModuleName == _name).FirstOrDefault();

                if (_display != null)
                {
                    _menu.Actived = 1;
                    _menu.SortId = _display.RateCount; 
                }
                else
                {
                    _menu.Actived = 0;
                }

                _menus.Add(_menu);
            }

            this.list_menus = _menus;
        }

        /// <summary>
        /// 服务端模块菜单
        /// </summary>
        public List<dbUserMenu> list_menus = new List<dbUserMenu>();

        /// <summary>
        /// 客户端模块菜单
        /// </summary>
        public List<dbModuleDisplay> list_display = new List<dbModuleDisplay>();

        public ApplicationService applicationService = new ApplicationService();
    }



    /// <summary>
    /// Shape of one entry in the JSON setting string; the lower-case property names are the keys
    /// SaveModelSetting writes and GetModelSetting reads back.
    /// </summary>
    public class ModuleEntity
    {
        public string name { get; set; }

        public int actived { get; set; }

        public int ratecount { get; set; }
    }


}
