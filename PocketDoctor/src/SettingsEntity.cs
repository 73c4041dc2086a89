/*
 * Holds one settings row: a left image path, main text, secondary text and a right image path,
 * filled by the four-argument constructor.
 */
namespace PocketDoctor
{
	public class SettingsEntity
	{
		public string ImagePathL { get; set; }
		public string SetContent { get; set; }
		public string SetSub {get; set;}
		public string ImagePathR {get; set;}


		public SettingsEntity () {}

		public SettingsEntity (string imagel,string setcontent, string setsub, string imager)
		{
			ImagePathL = imagel;
			SetContent = setcontent;
			SetSub = setsub;
			ImagePathR = imager;
		}
	}
}
