/*
 * Holds one contact row for display: a phone label, its value and an image path, all set together
 * by the three-argument constructor.
 */
namespace PocketDoctor
{
	public class ContactViewEntity
	{
		public string PhoneName { get; set; }
		public string PhoneValue { get; set; }
		public string PhoneImage { get; set; }

		public ContactViewEntity () {}

		public ContactViewEntity (string phoneName, string phoneValue, string phoneImage)
		{
			
			PhoneName = phoneName;
			PhoneValue = phoneValue;
			PhoneImage = phoneImage;

		}
	}
}
