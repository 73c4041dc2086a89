/*
 * Holds one entry's title, content, time and a shortened content preview; only the three-argument
 * constructor derives the preview.
 */
namespace PocketDoctor
{
    public class MedicalInfoEntity
    {

        public MedicalInfoEntity()
        {}

        /// <summary>
		/// 医学速查构造函数
        /// </summary>
        public MedicalInfoEntity(string title, string content, string time)
        {
            this.Title = title;
			this.Content = content;
            // A 45-character content keeps its first 30 characters plus "..." (33 in all); 30 or
            // fewer stay whole, and a null content throws here.
            if (content.Length > 30)
            {
                this.ContentSub = content.Substring(0, 30) + "...";
            }
            else
            {
                this.ContentSub = content;
            }
			this.Time = time;
        }

        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// 用于预览界面简写（后为省略号）
        /// </summary>
        public string ContentSub { get; set; }
        public string Time { get; set; }
    }
}
