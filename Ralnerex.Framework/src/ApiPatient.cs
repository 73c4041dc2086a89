/*
 * Converts an inpatient row of type dbPatient into a display object and back. The constructor
 * copies each field, builds InHosDateS from InHosDate and sets CareType; ParseTodb writes the
 * fields into a new row. Sex is translated both ways: its setter turns "1" into "男" and anything
 * else into "女", and ParseTodb turns "男" into "1" and anything else into "2". Id, color,
 * CurrentStatus, CareType and InNum are copied in neither direction.
 */
using SQLite;
using Xamarin.Forms;

namespace Ralnerex.Framework
{
	public class ApiPatient
	{
        public ApiPatient() { }

        /// <summary>
        /// p and p.InHosDate must not be null, because InHosDate.Length is read directly below.
        /// Assigning Sex runs its setter, so the row's code arrives here already turned into
        /// display text.
        /// </summary>
        public ApiPatient(dbPatient p)
        {
            CareType = "住院";
            Age = p.Age;
            Balance = p.Balance;
            BedNo = p.BedNo;
            Birthday = p.Birthday;
            CareLevel = p.CareLevel;
            CareName = p.CareName;
            ClinicNo = p.ClinicNo;
            CstCareLevel = p.CstCareLevel;
            CureStatus = p.CureStatus;
            DaysInHos = p.DaysInHos;
            DaysOutHos = p.DaysOutHos;
            DeptCode = p.DeptCode;
            DeptName = p.DeptName;
            Diagnosis = p.Diagnosis;
            DietName = p.DietName;
            DietType = p.DietType;
            DivisionCode = p.DivisionCode;
            DivisionName = p.DivisionName;
            DoctorId = p.DoctorId;
            DoctorName = p.DoctorName;
            DrugAllergy = p.DrugAllergy;
            InHosDate = p.InHosDate;
            // Values longer than seven characters get dashes after the fourth and sixth digits.
            // Example: "12345678" becomes "1234-5678" after the first Insert and "1234-56-78"
            // after the second, since the first dash shifts later positions by one.
            if (p.InHosDate.Length > 7)
            {
                string temp = p.InHosDate;
                temp = temp.Insert(4, "-");
                temp = temp.Insert(7, "-");
                // The InHosDateS setter discards this value and redoes the same formatting from
                // InHosDate, so the result matches temp.
                InHosDateS = temp;
            }
            else {
                InHosDateS = InHosDate;
            }
            
            MedicalId = p.MedicalId;
            Name = p.Name;
            OutHosDate = p.OutHosDate;
            PatId = p.PatId;
            PatientType = p.PatientType;
            RoomNo = p.RoomNo;
            Sex = p.Sex;
            
        }

        /// <summary>
        /// Returns a fresh row with no Id set. Sex round trip: a row read with "1" shows "男" and is
        /// written back as "1"; a row read with "0" shows "女" and is written back as "2".
        /// </summary>
        public dbPatient ParseTodb()
        {
            return new dbPatient()
            {
                Age = Age,
                Balance = Balance,
                BedNo = BedNo,
                Birthday = Birthday,
                CareLevel = CareLevel,
                CareName = CareName,
                ClinicNo = ClinicNo,
                CstCareLevel = CstCareLevel,
                CureStatus = CureStatus,
                DaysInHos = DaysInHos,
                DaysOutHos = DaysOutHos,
                DeptCode = DeptCode,
                DeptName = DeptName,
                Diagnosis = Diagnosis,
                DietName = DietName,
                DietType = DietType,
                DivisionCode = DivisionCode,
                DivisionName = DivisionName,
                DoctorId = DoctorId,
                DoctorName = DoctorName,
                DrugAllergy = DrugAllergy,
                InHosDate = InHosDate,
                MedicalId = MedicalId,
                Name = Name,
                OutHosDate = OutHosDate,
                PatId = PatId,
                PatientType = PatientType,
                RoomNo = RoomNo,
                Sex = Sex == "男" ? "1" : "2"
            };
        }

        public Color color { get; set; }

        private string type;
        public string CareType
        {
            get { return type; }
            // Only "住院" is ever kept, whatever is assigned, so CareType reads null before the
            // first assignment and "住院" after any.
            set { type = value; type = "住院"; }
        }

        public StatusType CurrentStatus { get; set; }

		public string BedNo { get; set; }

		public string RoomNo { get; set; }

        public string Birthday { get; set; }

		public string ClinicNo { get; set; }

		public string DeptCode { get; set; }

		public string DeptName { get; set; }

		public string DivisionCode { get; set; }

		public string DivisionName { get; set; }

		public string DoctorId { get; set; }

		public string DoctorName { get; set; }

		public string Id { get; set; }

		public string InHosDate { get; set; }
        /// <summary>
        /// 入院时间转换另一种格式：****-**-**
        /// </summary>
		public string InHosDateS
		{
			get
			{
				return dates;
			}
			// The assigned value is not used: the stored text is derived from InHosDate, so
			// InHosDate must be set, and non-null, before InHosDateS is assigned.
			set
			{
                dates = InHosDate;
				if (dates.Length > 7)
				{
					var a = dates;
					a = a.Insert(4, "-");
					a = a.Insert(7, "-");
					dates = a;
				}
				else {
					dates = InHosDate;
				}
			}
		}
		private string dates;
		public string Name { get; set; }
    
		public string OutHosDate { get; set; }

		public string PatId { get; set; }

		public string Sex
		{
			get
			{
				return sex;
			}
			// Only "1" maps to "男"; "2", null, empty and "男" itself all become "女", so pass this
			// setter stored codes, not display text.
			set
			{
				if (value == "1") { sex = "男"; } 
				else { sex = "女"; }
			}
		}
		/// <summary>
		/// Reads the translated backing field, so before Sex is first assigned the second icon is
		/// returned.
		/// </summary>
		public string Sex_pict {
			get
			{
				if (sex == "男")
				{
					return "lxr_nan_icon.png";
				}
				else {
					return "lxr_nv_icon.png";
				}
			}
		}
		private string sex;


        /// <summary>
        /// 以下是扩展的字段
        /// </summary>
        public string MedicalId { get; set; }
		public string InNum { get; set; }
		public string CareLevel { get; set; }
		public string DietType { get; set; }
		/// <summary>
		/// These three are non-nullable ints, so missing values read as 0.
		/// </summary>
		public int DaysInHos { get; set; }
		public int DaysOutHos { get; set; }
		public int CstCareLevel { get; set; }
		public string Age { get; set; }
		public string CareName { get; set; }
		public string CureStatus { get; set; }
		public string DietName { get; set; }
        public string PatientType { get; set; }
        public string Diagnosis { get; set; }
        /// <summary>
        /// Nullable, so an unknown balance stays null rather than 0.
        /// </summary>
        public decimal? Balance { get; set; }
        public string DrugAllergy { get; set; }







    }
}
