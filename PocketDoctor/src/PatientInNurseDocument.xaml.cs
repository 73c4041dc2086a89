using System;
using Xamarin.Forms;

using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Ralnerex.Core;

using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace PocketDoctor
{
    /// <summary>
    /// 护理单问题文档化
    /// </summary>
    public partial class PatientInNurseDocument : BaseLoginPage
    {
        private NursePlanViewModel viewmodel;
        private Label labWaterMark;
        private PatientInEntity TagPatient = new PatientInEntity();
        public PatientInNurseDocument()
        {
            InitializeComponent();

        }
        public PatientInNurseDocument(PatientInEntity entity,NurseEntity nurse)
            :this()
        {
            TagPatient = entity;
            this.Title = TagPatient.Name + "*" + nurse.Content;

            viewmodel = new NursePlanViewModel("document");
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            labWaterMark = new Label
            {
                Text = AppGlobal.CurrentUser,
                TextColor = Color.FromHex("55D8D8D8"),
                FontSize = 77,
                Rotation = 45,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            viewmodel.GetDocumentList(TagPatient.PatId, nurse.NurseNum);
            this.listnursedocument.ItemTemplate = new DataTemplate(typeof(NurseDocumentCellView));
            if (Device.OS == TargetPlatform.Android)
            {
                grid_content.Children.Add(labWaterMark);
            }
        }
        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)//queryState
            {
                if (viewmodel.listNurseDocument != null && viewmodel.listNurseDocument.Count != 0)
                {
                    listnursedocument.ItemsSource = viewmodel.listNurseDocument;
                }
                
            }
            else
            {
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    this.ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                    this.Navigation.PushAsync(new LoginPage());
                }

                if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                {
                    this.ShowToast(ToastNotificationType.Error, "网络超时");
                }
                if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                {
                    this.ShowToast(ToastNotificationType.Error, "网络异常");
                }
                if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                {
                    this.ShowToast(ToastNotificationType.Error, "数据获取异常");
                }
            }
        }

    }

    /// <summary>
    /// 护理单问题数据分析
    /// </summary>
    public class NurseDocumentEntity
    {
        public string RecordName { get; set; }
        public string DocumentText { get; set; }
        public string Time { get; set; }

        public string ContentParent { get; set; }
        public string ContentChild { get; set; }
        public NurseDocumentEntity()
        {
        }
        public NurseDocumentEntity(NurseDocument entity)
        {
            this.RecordName = entity.RecordName;
            this.Time = entity.Date.ToString("yyyy/MM/dd HH:mm");
            foreach (var item in entity.Item)
            {
                if (!string.IsNullOrEmpty(item.value) && !string.IsNullOrEmpty(item.Text))
                {
                    this.ContentParent += item.Text.Replace("\r\n", "") + ":   ";
                    if (!string.IsNullOrEmpty(item.value))
                    {
                        this.ContentParent += (item.value + "\n");
                    }
                    else
                    {
                        this.ContentParent += ("\n");
                    }
                }

                if (item.Items != null && item.Items.Count != 0)
                {
                    foreach (var itemchild in item.Items)
                    {
                        if (!string.IsNullOrEmpty(itemchild.value) && !string.IsNullOrEmpty(itemchild.Text))
                        {
                            this.ContentChild += itemchild.Text.Replace("\r\n", "") + ":   ";
                            if (!string.IsNullOrEmpty(itemchild.value))
                            {
                                this.ContentChild += (itemchild.value + "\n");
                            }
                            else
                            {
                                this.ContentChild += ("\n");
                            }
                        }

                    }
                }

            }
            if (!string.IsNullOrEmpty(this.ContentParent))
            {
                this.ContentParent = this.ContentParent.Trim();
            }

            if (!string.IsNullOrEmpty(this.ContentChild))
            {
                this.ContentChild = this.ContentChild.Trim();
            }
        }
    }

    public class NurseEntity
    {
        public string Content { get; set; }
        public string NurseNum { get; set; }
        public NurseEntity()
        {
        }
        public NurseEntity(string content,string nursenum)
        {
            this.Content = content;
            this.NurseNum = nursenum;
        }
    }

    /// <summary>
    /// 护理单反馈样式生成
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("RazorTemplatePreprocessor", "2.6.0.0")]
    public class NurseDocGrid:NurseDocGridBase
    {
        public ObservableCollection<NurseDocument> Model { get; set; }

        public override void Execute()
        {
            WriteLiteral("<html>\n");

            WriteLiteral("<style");

            WriteLiteral(" type=\"text/css\"");

            WriteLiteral(">\n");

            WriteLiteral(".watermark{\n");

            WriteLiteral("width:100%;\n");

            WriteLiteral("height:100%;\n");

            WriteLiteral("margin:0px;\n");

            WriteLiteral("position:fixed;\n");

            WriteLiteral("z-index:100;\n");

            WriteLiteral("top:40%;\n");

            WriteLiteral("left:0px;\n");

            WriteLiteral("opacity:0.15;\n");

            WriteLiteral("filter:alpha(opacity:15);\n");

            WriteLiteral("-khtml-opacity:0.15;\n");

            WriteLiteral("-webkit-opacity:0.15;\n");

            WriteLiteral("font-size:45px;\n");

            WriteLiteral("color:rgb(90,74,74);\n");

            WriteLiteral("text-align:center;\n");

            WriteLiteral("pointer-events:none;\n");

            WriteLiteral("}\n");

            WriteLiteral("\n");

            WriteLiteral("</style>\n");

            WriteLiteral("    ");

            WriteLiteral("<body>\n");

            foreach (var document in Model)
            {
                WriteLiteral("    <h2>");

                Write(document.Date.ToString("yyyy-MM-dd HH:mm:ss") + " " + document.RecordName);

                WriteLiteral("</h2>\n");

                WriteLiteral("     ");

                WriteLiteral("<table");

                WriteLiteral(" border=\"1\"");

                WriteLiteral(">\n");

                WriteLiteral("   <thead> \n");

                WriteLiteral("   <tr>\n");

                foreach (var item in document.Item)
                {
                    WriteLiteral("     \t<td>");

                    Write(item.Text);

                    WriteLiteral("</td>\n");
                }

                WriteLiteral("     </tr>\n   </thead>\n");

                WriteLiteral("   ");

                WriteLiteral("<tbody>\n");

                WriteLiteral("   ");

                WriteLiteral("<tr>\n");

                foreach (var item in document.Item)
                {
                    WriteLiteral("     \t<td>");

                    Write(item.value);

                    WriteLiteral("</td>\n");
                }

                WriteLiteral("     </tr>\n   </tbody>\n      </table>\n");
            }

            WriteLiteral("    ");

            WriteLiteral("<div");

            WriteLiteral(" class=\"watermark\"");

            WriteLiteral(">\n");

            WriteLiteral("    ");

            Write(Model[0].Watermark);

            WriteLiteral("</div>\n");

            WriteLiteral("    </body>\n");

            WriteLiteral("</html>");
        }
    }
}
