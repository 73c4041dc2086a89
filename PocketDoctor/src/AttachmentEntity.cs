/*
 * Holds one notice attachment's file name and address, copied from an ApiAttachment when
 * constructed.
 */
using Ralnerex.Framework;

namespace PocketDoctor
{
    /// <summary>
    /// 通知附件实体
    /// </summary>
    public class AttachmentEntity
    {
        /// <summary>
        /// 附件名称（带扩展名）
        /// </summary>
        public string FJName { get; set; }
        /// <summary>
        /// 附件地址
        /// </summary>
        public string FJPath { get; set; }

        /// <summary>
        /// Copies the two fields as they are; a null entity throws before either is set.
        /// </summary>
        public AttachmentEntity(ApiAttachment entity)
        {
            FJName = entity.FJName;
            FJPath = entity.FJPath;
        }
    }
}
