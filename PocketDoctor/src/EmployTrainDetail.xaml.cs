/*
 * Shows one record read-only: its zt as the title, its nr HTML-encoded in a WebView, its lx, its
 * creation and reply times, and its hfnr as reply HTML. Attachments appear as 80x55 thumbnails in
 * a four-column grid, and tapping one opens WebViewShow with the image address kept in ClassId.
 * When hfbz is "0", an edit button opens EmployTrainEdit on the same entity. After that page
 * saves, this page redraws its content and images from the list passed back and raises its own
 * saveorupdateevent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 员工直通车－详情
    /// </summary>
    public partial class EmployTrainDetail : ContentPage
    {
        public delegate void saveorupdatedelegate();
        public event saveorupdatedelegate saveorupdateevent;

        EmployTrainViewModel viewmodel;
        EmployTrainEntity TagEntity;

        ToolbarItem tool_edit;

        /// <summary>
        /// Appended to each server address so the grid loads a small thumbnail, while ClassId keeps
        /// the address without it.
        /// </summary>
        string imagesize = "?w=70&h=70";
        /// <summary>
        /// One recognizer is shared by every thumbnail, and the handler tells them apart by the
        /// sender's ClassId.
        /// </summary>
        TapGestureRecognizer memoImageTap = new TapGestureRecognizer();

        int left;
        int top;

        public EmployTrainDetail()
        {
            InitializeComponent();
            this.Title = "员工直通车详情";

        }

        /// <summary>
        /// 员工直通车－详情
        /// </summary>
        public EmployTrainDetail(EmployTrainEntity entity)
            : this()
        {
            viewmodel = new EmployTrainViewModel();

            this.tool_edit = new ToolbarItem { Text = "编辑" };

            TagEntity = entity;

            // The edit page gets the same entity object, so the text it writes back is already
            // here when its save event arrives.
            tool_edit.Command = new Xamarin.Forms.Command(async (c) =>
            {
                EmployTrainEdit page = new EmployTrainEdit(TagEntity);
                page.saveorupdateevent += page_saveorupdateevent;
                await Navigation.PushAsync(page);
                await viewmodel.applicationService.PostModuleUseLog("员工直通车－详情", "编辑", "", "");
            });

            // Only "0" adds the edit button and "1" clears the toolbar; any other value leaves it
            // without the edit button.
            if ("0".Equals(entity.hfbz))
            {
                this.ToolbarItems.Add(this.tool_edit);
            }
            else if ("1".Equals(entity.hfbz))
            {
                this.ToolbarItems.Clear();
            }

            this.labTitle.Text = entity.zt;
            // nr is HTML-encoded so its characters show literally, while hfnr on the reply view is
            // inserted as it is and any markup in it renders.
            this.labContentWeb.Source = GetHtmlWebViewSource(WebUtility.HtmlEncode(entity.nr));

            this.labType.Text = entity.lx;
            this.labCreateTime.Text = entity.cjsjdisplay;
            this.labReply.Source = GetHtmlWebViewSource(entity.hfnr);
            this.labReplyTime.Text = entity.hfsjdisplay;

            memoImageTap.Tapped += MemoImageTap_Tapped;

            //附件
            InitAffiches();
        }

        private void MemoImageTap_Tapped(object sender, EventArgs e)
        {
            Image image = (Image)sender;

            Navigation.PushAsync(new WebViewShow(image.ClassId, "图片", "picture", false));
        }

        /// <summary>
        /// nr was already updated on the shared entity, and the list holds the image sources the
        /// edit page sent back, which replace the thumbnails.
        /// </summary>
        void page_saveorupdateevent(List<string> list_memo_image)
        {
            if (TagEntity != null)
            {
                this.labContentWeb.Source = GetHtmlWebViewSource(WebUtility.HtmlEncode(TagEntity.nr));

                InitAffiches(list_memo_image);
            }
            if (saveorupdateevent != null)
                saveorupdateevent();
        }

        void InitAffiches(List<string> list_memo_image)
        {

            gridMemoImage.Children.Clear();

            left = 0;
            top = 0;


            int count = list_memo_image.Count;

            for (int i = 0; i < count; i++)
            {

                // Server URLs and local paths are shown the same way, with the entry used as both
                // Source and ClassId.
                if (list_memo_image[i].Contains("http"))
                {
                    Image attach_image = new Image
                    {
                        Source = list_memo_image[i],
                        HeightRequest = 80,
                        WidthRequest = 55,
                        ClassId = list_memo_image[i],
                        GestureRecognizers = { memoImageTap },
                    };

                    gridMemoImage.Children.Add(attach_image, left, top);
                }
                else
                {
                    Image attach_image = new Image
                    {
                        Source = list_memo_image[i],
                        HeightRequest = 80,
                        WidthRequest = 55,
                        ClassId = list_memo_image[i],
                        GestureRecognizers = { memoImageTap },
                    };

                    gridMemoImage.Children.Add(attach_image, left, top);
                }

                // Four per row: with six images the cells are (0,0),(1,0),(2,0),(3,0), then left
                // resets and the last two go to (0,1) and (1,1).
                if (left < 3)
                    left++;
                else
                {
                    left = 0;
                    top++;
                }
            }

        }

        /// <summary>
        /// Builds from the entity's Affiches, prefixing each Address with AppGlobal.Host and adding
        /// the size query only to the displayed Source.
        /// </summary>
        void InitAffiches()
        {
            gridMemoImage.Children.Clear();

            int count = TagEntity.Affiches.Count;

            left = 0;
            top = 0;

            for (int i = 0; i < count; i++)
            {
                Image attach_image = new Image
                {
                    Source = AppGlobal.Host + TagEntity.Affiches[i].Address + imagesize,
                    HeightRequest = 80,
                    WidthRequest = 55,
                    ClassId = AppGlobal.Host + TagEntity.Affiches[i].Address,
                    GestureRecognizers = { memoImageTap },
                };

                gridMemoImage.Children.Add(attach_image, left, top);

                if (left < 3)
                    left++;
                else
                {
                    left = 0;
                    top++;
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        HtmlWebViewSource GetHtmlWebViewSource(string str)
        {
            return new HtmlWebViewSource()
            {
                Html = "<html><body>" + str + "</body></html>"
            };
        }

    }
}
