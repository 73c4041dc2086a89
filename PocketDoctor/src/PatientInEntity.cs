/*
 * Models one patient for display, built either from an ApiPatient or from a stored dbPatientIn
 * row. The ApiPatient constructor copies each field and derives the display values: care-level
 * icon, shortened diagnosis and name, reformatted admission date and sex color. The dbPatientIn
 * constructor takes those derived strings as stored, recomputes the icon through the ApiPatient
 * path and the sex color, and sets CareType to a fixed value. ParseTodb writes the fields to a
 * dbPatientIn, so a patient loaded from the service can be saved and rebuilt without reparsing.
 */
#region

using System;
using System.Globalization;

using Ralnerex.Framework;

using Xamarin.Forms;

#endregion


namespace PocketDoctor
{
	public class PatientInEntity
	{
		#region Constructors and Destructors

		/// <summary>
		/// Leaves every property at its default; none of the derived display values are computed.
		/// </summary>
		public PatientInEntity()
		{
		}

		/// <summary>
		/// Properties are copied as they are; the derived display values below are computed once
		/// from the source fields and do not follow later changes to those properties.
		/// </summary>
		public PatientInEntity(ApiPatient entity)
		{
            this.color = entity.color;
			this.CareType = entity.CareType;
			this.Age = entity.Age;
			this.Balance = entity.Balance;
			this.CurrentStatus = entity.CurrentStatus;
			this.BedNo = entity.BedNo;
			this.Birthday = entity.Birthday;
			this.CareLevel = entity.CareLevel;
			// A CareLevel missing from these cases, including null, matches nothing and leaves
			// LevelSource null; the last three codes set it to an empty string instead.
			switch (entity.CareLevel)
			{
				case "3800001":
				case "3800010":
				case "3800014":
				case "3800018": //二级护理
					this.LevelSource = "nurse_grade_two.png";
					break;
				case "3800002":
				case "3800011":
				case "3800015":
				case "3800019": //三级护理
					this.LevelSource = "nurse_grade_three.png";
					break;
				case "3800003":
				case "3800008":
				case "3800012":
				case "3800016": //特级护理
					this.LevelSource = "nurse_grade_special.png";
					break;
				case "3800007":
				case "3800009":
				case "3800013":
				case "3800017": // 一级护理
					this.LevelSource = "nurse_grade_one.png";
					break;
				case "3800004": //病重
				case "3800005": //病危
				case "3800006":
					this.LevelSource = "";
					break;
			}
			this.CareName = entity.CareName;
			this.ClinicNo = entity.ClinicNo;
			this.CstCareLevel = entity.CstCareLevel;
			this.CureStatus = entity.CureStatus;
			this.DaysInHos = entity.DaysInHos;
			this.DaysOutHos = entity.DaysOutHos;
			this.DeptCode = entity.DeptCode;
			this.DeptName = entity.DeptName;
			this.Diagnosis = entity.Diagnosis;
			// A 10-character diagnosis becomes its first 6 characters plus ".." (8 in all); 6 or
			// fewer are copied whole, and null becomes an empty string.
			if (!string.IsNullOrEmpty(entity.Diagnosis) && entity.Diagnosis.Length > 6)
			{
				this.Diagnosiss = entity.Diagnosis.Substring(0, 6) + "..";
			}
			else
			{
				this.Diagnosiss = entity.Diagnosis ?? "";
			}
			this.DietName = entity.DietName;
			this.DietType = entity.DietType;
			this.DivisionCode = entity.DivisionCode;
			this.DivisionName = entity.DivisionName;
			this.DoctorId = entity.DoctorId;
			this.DoctorName = entity.DoctorName;
			this.DrugAllergy = entity.DrugAllergy;
			this.InHosDate = entity.InHosDate;
			DateTime dt;
			// An 8-digit yyyyMMdd value is rewritten as yyyy-MM-dd; anything that fails to parse,
			// including null, is kept unchanged.
			this.InHosDateS = DateTime.TryParseExact(entity.InHosDate, "yyyyMMdd", CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)
				? dt.ToString("yyyy-MM-dd") : entity.InHosDate;
			this.MedicalId = entity.MedicalId;
			this.InNum = entity.InNum;
			this.Name = entity.Name;
			// A 7-character name keeps its first 5 characters with no ellipsis added; null becomes
			// an empty string.
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 5)
			{
				this.NameSub = entity.Name.Substring(0, 5);
			}
			else
			{
				this.NameSub = entity.Name ?? "";
			}

			this.OutHosDate = entity.OutHosDate;
			this.PatId = entity.PatId;
			this.PatientType = entity.PatientType;
			this.RoomNo = entity.RoomNo;
			this.Sex = entity.Sex;
            // Black is used only when Sex matches the compared literal exactly; null, empty or any
            // other value gets TheColor.WomenColor.
            if (!string.IsNullOrEmpty(entity.Sex) && entity.Sex.Equals("男"))
            {

                this.SexColor = Color.Black;
            }
            else
            {
                this.SexColor = TheColor.WomenColor;
            }
            

		}

		/// <summary>
		/// Copies a stored row field by field; only CareType, LevelSource and SexColor are set by
		/// logic here.
		/// </summary>
		public PatientInEntity(dbPatientIn entity)
		{ //数据局查询得到
			// ParseTodb does not store CareType, so every patient rebuilt from storage is marked
			// with this fixed value.
			this.CareType = "住院";
			this.Age = entity.Age;
			this.Balance = entity.Balance;
			this.BedNo = entity.BedNo;
			this.CurrentStatus = entity.CurrentStatus;
			this.Birthday = entity.Birthday;
			this.CareLevel = entity.CareLevel;
			// Runs the ApiPatient constructor on a throwaway object holding only CareLevel, so
			// both paths share one icon mapping; the null checks in that constructor cover the
			// fields left unset.
			this.LevelSource = new PatientInEntity(new ApiPatient { CareLevel = entity.CareLevel }).LevelSource;//护理级别图标同接口数据
			this.CareName = entity.CareName;
			this.ClinicNo = entity.ClinicNo;
			this.CstCareLevel = entity.CstCareLevel;
			this.CureStatus = entity.CureStatus;
			this.DaysInHos = entity.DaysInHos;
			this.DaysOutHos = entity.DaysOutHos;
			this.DeptCode = entity.DeptCode;
			this.DeptName = entity.DeptName;
			this.Diagnosis = entity.Diagnosis;
			// Shortened diagnosis, name and formatted date are taken as stored rather than
			// recomputed, so they match whatever ParseTodb saved.
			this.Diagnosiss = entity.Diagnosiss;
			this.DietName = entity.DietName;
			this.DietType = entity.DietType;
			this.DivisionCode = entity.DivisionCode;
			this.DivisionName = entity.DivisionName;
			this.DoctorId = entity.DoctorId;
			this.DoctorName = entity.DoctorName;
			this.DrugAllergy = entity.DrugAllergy;
			this.InHosDate = entity.InHosDate;
			this.InHosDateS = entity.InHosDateS;
			this.MedicalId = entity.MedicalId;
			this.InNum = entity.InNum;
			this.Name = entity.Name;
			this.NameSub = entity.NameSub;
			this.OutHosDate = entity.OutHosDate;
			this.PatId = entity.PatId;
			this.PatientType = entity.PatientType;
			this.RoomNo = entity.RoomNo;
			this.Sex = entity.Sex;
            // Same rule as the ApiPatient constructor, since SexColor is not stored by ParseTodb.
            if (!string.IsNullOrEmpty(entity.Sex) && entity.Sex.Equals("男"))
            {

                this.SexColor = Color.Black;
            }
            else
            {
                this.SexColor = TheColor.WomenColor;
            }
		}
		#endregion


		#region 把这個類轉換爲數據庫用到的model
		/// <summary>
		/// Copies the data fields but not CareType, LevelSource, SexColor, color, Id or Sex_pict;
		/// the dbPatientIn constructor restores CareType, LevelSource and SexColor, while color
		/// stays at its default.
		/// </summary>
		public dbPatientIn ParseTodb()
		{
			return new dbPatientIn
			{
				Age = this.Age,
				Balance = this.Balance,
				CurrentStatus = this.CurrentStatus,
				BedNo = this.BedNo,
				Birthday = this.Birthday,
				CareLevel = this.CareLevel,
				CareName = this.CareName,
				ClinicNo = this.ClinicNo,
				CstCareLevel = this.CstCareLevel,
				CureStatus = this.CureStatus,
				DaysInHos = this.DaysInHos,
				DaysOutHos = this.DaysOutHos,
				DeptCode = this.DeptCode,
				DeptName = this.DeptName,
				Diagnosis = this.Diagnosis,
				Diagnosiss = this.Diagnosiss,
				DietName = this.DietName,
				DietType = this.DietType,
				DivisionCode = this.DivisionCode,
				DivisionName = this.DivisionName,
				DoctorId = this.DoctorId,
				DoctorName = this.DoctorName,
				DrugAllergy = this.DrugAllergy,
				InHosDate = this.InHosDate,
				InHosDateS = this.InHosDateS,
				MedicalId = this.MedicalId,
				InNum = this.InNum,
				Name = this.Name,
				NameSub = this.NameSub,
				OutHosDate = this.OutHosDate,
				PatId = this.PatId,
				PatientType = this.PatientType,
				RoomNo = this.RoomNo,
				Sex = this.Sex
			};
		}
		#endregion





        /// <summary>
        /// Copied from the ApiPatient only; rows rebuilt from storage leave it unset.
        /// </summary>
        public Color color { get; set; }


		#region 主属性
		/// <summary>
		/// 病人类型(门诊，住院)
		/// </summary>
		public string CareType { get; set; }

        private string type;



		/// <summary>
		/// Derived only in the constructors; setting Sex afterwards does not update it.
		/// </summary>
		public Color SexColor { get; set; }

		private string sex;

		/// <summary>
		/// 病人性别
		/// </summary>
		public string Sex
		{
			get
			{
				return sex;
			}
			set
			{
				sex = value;
			}
		}

		/// <summary>
		/// 病人当前状态
		/// </summary>
		public StatusType CurrentStatus { get; set; }

		/// <summary>
		/// 护理级别图片
		/// </summary>
		public string LevelSource { get; set; }
		#endregion

		#region 公共属性
		/// <summary>
		/// 病人床位号
		/// </summary>
		public string BedNo { get; set; }

		/// <summary>
		/// 病人病房号
		/// </summary>
		public string RoomNo { get; set; }

		/// <summary>
		/// 出生日期
		/// </summary>
		public string Birthday { get; set; }

		/// <summary>
		/// 门诊号
		/// </summary>
		public string ClinicNo { get; set; }

		/// <summary>
		/// 科室编码
		/// </summary>
		public string DeptCode { get; set; }

		/// <summary>
		/// 科室名称
		/// </summary>
		public string DeptName { get; set; }

		/// <summary>
		/// 学科代码
		/// </summary>
		public string DivisionCode { get; set; }

		/// <summary>
		/// 学科名称
		/// </summary>
		public string DivisionName { get; set; }

		/// <summary>
		/// 主管医生ID
		/// </summary>
		public string DoctorId { get; set; }

		/// <summary>
		/// 主管医生姓名
		/// </summary>
		public string DoctorName { get; set; }

		/// <summary>
		/// 病人系统编号
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// 住院时间
		/// </summary>
		public string InHosDate { get; set; }

		/// <summary>
		/// 住院时间(YYYY-MM-DD)
		/// </summary>
		public string InHosDateS { get; set; }

		/// <summary>
		/// 病人姓名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 病人姓名(缩略)
		/// </summary>
		public string NameSub { get; set; }

		/// <summary>
		/// 出院时间
		/// </summary>
		public string OutHosDate { get; set; }

		/// <summary>
		/// 病人标识号
		/// </summary>
		public string PatId { get; set; }

		/// <summary>
		/// 性别图片
		/// </summary>
		public string Sex_pict { get; set; }

		/// <summary>
		/// 病案号
		/// </summary>
		public string MedicalId { get; set; }

		/// <summary>
		/// 护理级别
		/// </summary>
		public string CareLevel { get; set; }

		/// <summary>
		/// 营养级别
		/// </summary>
		public string DietType { get; set; }

		/// <summary>
		/// 住院天数
		/// </summary>
		public int DaysInHos { get; set; }

		/// <summary>
		/// 预计出院天数
		/// </summary>
		public int DaysOutHos { get; set; }

		/// <summary>
		/// 手术间隔天数
		/// </summary>
		public int CstCareLevel { get; set; }

		/// <summary>
		/// 余额
		/// </summary>
		public decimal? Balance { get; set; }

		/// <summary>
		/// 年龄
		/// </summary>
		public string Age { get; set; }


		/// <summary>
		/// 护理名称
		/// </summary>
		public string CareName { get; set; }

		/// <summary>
		/// 病人状态
		/// </summary>
		public string CureStatus { get; set; }

		/// <summary>
		/// 营养名称
		/// </summary>
		public string DietName { get; set; }

		/// <summary>
		/// 病人类别
		/// </summary>
		public string PatientType { get; set; }

		/// <summary>
		/// 诊断
		/// </summary>
		public string Diagnosis { get; set; }

		/// <summary>
		/// 简易诊断
		/// </summary>
		public string Diagnosiss { get; set; }

		/// <summary>
		/// 药物过敏标志
		/// </summary>
		public string DrugAllergy { get; set; }

		/// <summary>
		/// 住院号
		/// </summary>
		public string InNum { get; set; }

		#endregion
	}
}
