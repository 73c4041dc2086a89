/*
 * Plain data classes whose lower-case property names match JSON fields: a token payload with
 * expiry and identifiers, and an error code with its message.
 */
namespace PocketDoctor.Models
{
    public class WeiXinAccessToken
    {
        public string access_token { get; set; }

        public int expires_in { get; set; }

        public string refresh_token { get; set; }

        public string openid { get; set; }

        public string scope { get; set; }
    }

    public class WeiXinTokenError
    {
        public int errcode { get; set; }

        public string errmsg { get; set; }
    }
}
