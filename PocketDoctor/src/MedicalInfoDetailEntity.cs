using System;

namespace PocketDoctor
{
    public class MedicalInfoDetailEntity
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 带有富文本的内容
        /// </summary>
        public string ContentWithTags { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PublishDate { get; set; }
    }
}
