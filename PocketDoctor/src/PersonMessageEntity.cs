/*
 * Plain data holder for one message list row: corner text, left icon, middle text and right arrow
 * icon, plus an untyped Tag for extra data.
 */
namespace PocketDoctor
{
    public class PersonMessageEntity
    {
        //cornertext  右上角内容，tit 左边图片，con 中间文字，nav 右边图片
        public PersonMessageEntity(
                                        string cornertext,
                                        string tit,
                                        string con,
                                        string nav)
        {
            this.CornerText = cornertext;
            this.Titicon = tit;
            this.Contname = con;
            this.Navicon = nav;
        }

        /// <summary>
        /// The parameterless constructor leaves every property null until each is set individually.
        /// </summary>
        public PersonMessageEntity()
        {
        }

        //右上角内容
        public string CornerText { get; set; }
        //左边icon
        public string Titicon { get; set; }
        //文本
        public string Contname { get; set; }
        //右边箭头
        public string Navicon { get; set; }
        /// <summary>
        /// 扩展字段
        /// </summary>
        public object Tag { get; set; }
    }
}
