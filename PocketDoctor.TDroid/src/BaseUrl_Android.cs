/*
 * Returns the Android asset folder URL as the base for locally loaded content.
 */
namespace PocketDoctor.TDroid
{
   public  class BaseUrl_Android:IBaseUrl
    {
        public string Get()
        {

            return "file:///android_asset/";
        }


    }
}
