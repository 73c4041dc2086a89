/*
 * Holds one medical record element as a pair of strings, its name and its content.
 */
namespace PocketDoctor
{
    public class EmrElement
    {
        public EmrElement()
        {
        }
        /// <summary>
        /// 元素名称
        /// </summary>
        public string ElementName { get; set; }
        /// <summary>
        /// 元素值
        /// </summary>
        public string ElementContent { get; set; }
    }
}
