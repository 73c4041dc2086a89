/*
 * Base for a template type: a subclass's Execute writes through WriteLiteral and Write into one
 * shared buffer, and GenerateString clears that buffer, runs Execute and returns the text.
 */
using System.Net;
using System.Text;

namespace PocketDoctor
{
    /// <summary>
    /// Razor 预处理模板（NurseDocGrid）的基类：Execute 写入 html，GenerateString 返回结果
    /// </summary>
    public abstract class NurseDocGridBase
    {
        private readonly StringBuilder builder = new StringBuilder();

        public abstract void Execute();

        public void WriteLiteral(string textToAppend)
        {
            // Literal template text is appended without encoding.
            builder.Append(textToAppend);
        }

        /// <summary>
        /// 模板表达式的值，html 编码后写入
        /// </summary>
        public void Write(object value)
        {
            // Null values write nothing; others are HTML-encoded, so "<" becomes "&lt;".
            if (value != null)
                builder.Append(WebUtility.HtmlEncode(value.ToString()));
        }

        public string GenerateString()
        {
            // Clearing first means repeated calls each return the output of one run only.
            builder.Clear();
            Execute();
            return builder.ToString();
        }
    }
}
