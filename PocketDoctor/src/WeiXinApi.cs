/*
 * Exposes getAccessToken, which takes four strings and returns null for any input.
 */
using Refit;
using ModernHttpClient;
using Ralnerex.Framework;

namespace PocketDoctor
{
    public class WeiXinApi
    {
       

        public object getAccessToken(string _appid, string _secret, string _code, string _grant_type)
        {
            return null;
        }
    }
}
