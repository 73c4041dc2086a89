/*
 * Inbound medical record document for a patient visit: identity and patient keys, creator and last
 * editor with their times, document code, name, type and version, department, print settings and
 * the form content as HTML title and body. Names such as IDentity, CreatotId and Diahnosis are
 * spelled as declared; renaming one changes the member name any serializer binds to.
 */
using System;

namespace Ralnerex.Framework
{
	/// <summary>
	/// CreatedAt and LastActTime are non-nullable, so a record built without them holds
	/// DateTime.MinValue rather than null.
	/// </summary>
	public class ApiMedicalRecordIn
	{
		public string IDentity { get; set; }

		/// <summary>
		/// 患者索引ID
		/// </summary>
		public string PatId { get; set; }

		//如果corual后台采用成型的html编码，就把这个字路使用起来（内容文档）
		public string ContentText { get; set; }

		/// <summary>
		/// 创建日期
		/// </summary>
		public DateTime CreatedAt { get; set; }

		/// <summary>
		/// 创建者
		/// </summary>
		public string CreatotId { get; set; }
		/// <summary>
		/// 创建者
		/// </summary>
		public string CreatorName { get; set; }

		/// <summary>
		/// 文档类型
		/// </summary>
		public string DocumentCode { get; set; }
		/// <summary>
		///  文档类型
		/// </summary>
		public string DocumentName { get; set; }
		/// <summary>
		/// 不做处理
		/// </summary>
		public string DocumentType { get; set; }
		/// <summary>
		/// 文档类型
		/// </summary>
		public string DocumentVersion { get; set; }

		/// <summary>
		/// 就诊号
		/// </summary>
		public string ClinicNo { get; set; }

		public string DeptCode { get; set; }

		public string DeptName { get; set; }

		/// <summary>
		/// 最后修改者
		/// </summary>
		public string LastActorId { get; set; }
		/// <summary>
		/// 最后修改日期
		/// </summary>
		public DateTime LastActTime { get; set; }

		/// <summary>
		/// 文件名称
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// PrintFormat, PrintInfo and Remark are free strings; no format is enforced here.
		/// </summary>
		public string PrintFormat { get; set; }

		public string PrintInfo { get; set; }

		public string Remark { get; set; }

		/// <summary>
		/// 挂号单号
		/// </summary>
		public string GuaHaoNo { get; set; }

		/// <summary>
		/// 就客户信息
		/// </summary>
		public string PageHeight { get; set; }

		/// <summary>
		/// 页脚内容
		/// </summary>
		public string HtmlTitle { get; set; }

		/// <summary>
		/// 表单体
		/// </summary>
		public string HtmlBody { get; set; }

		/// <summary>
		/// 诊断
		/// </summary>
		public string Diahnosis { get; set; }
		/// <summary>
		///  主诉
		/// </summary>
		public string MedicalHistory { get; set; }
		/// <summary>
		///  现病史
		/// </summary>
		public string Objective { get; set; }
	}
}
