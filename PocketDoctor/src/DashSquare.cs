using System;
using System.ComponentModel;

namespace PocketDoctor
{
    /// <summary>
    /// 仪表瓷砖。用于图标，文本显示
    /// </summary>
    public class DashSquare : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性变更
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 图标图片。以此属性值去取资源字典中对应的图标（Image对象）
        /// </summary>
        public string IconImage { get; set; }
        /// <summary>
        /// 背景图片
        /// </summary>
        public string BackgroundImage { get; set; }

        string tinyImage;
        /// <summary>
        /// 小图标图片。以此属性值去取资源字典中对应的图标（Image对象）
        /// </summary>
        public string TinyImage
        {
            get { return tinyImage; }
            set
            {
                if (tinyImage != value)
                {
                    tinyImage = value;
                    //判断委托对象是否已赋值(表示外部对属性变更事件进行了监听)
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("TinyImage"));
                }
            }
        }

        /// <summary>
        /// 文本
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 列
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// 行
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// 要点击跳转的页的类型
        /// </summary>
        public Type NavigateType { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DashSquare()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="iconimage">图标</param>
        /// <param name="backgroundimage">背景</param>
        /// <param name="tinyimage">小图标</param>
        /// <param name="text">文本</param>
        /// <param name="column">列</param>
        /// <param name="row">行</param>
        /// <param name="navigatetype">页的类型</param>
        public DashSquare(string iconimage, string backgroundimage, string tinyimage, string text, int column, int row, Type navigatetype = null)
        {
            this.IconImage = iconimage;
            this.BackgroundImage = backgroundimage;
            this.TinyImage = tinyimage;
            this.Text = text;
            this.Column = column;
            this.Row = row;
            this.NavigateType = navigatetype;
        }

    }
}
