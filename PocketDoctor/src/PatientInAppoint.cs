namespace PocketDoctor
{
	/// <summary>
	/// 急诊病人
	/// </summary>
	public class PatientInAppoint
	{
		public PatientInAppoint()
		{
		}
	}
}
