/*
 * Computes an HMAC-SHA256 of a string and returns it as lowercase hex.
 */
using PocketDoctor.TPortable.Services.Basic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace PocketDoctor.TDroid
{
    public class SHAHelper : ISHAHelper
    {
        public SHAHelper()
        {

        }

        public string HMACSHA256Helper(string input, string secret)
        {
            // A null secret becomes an empty key instead of failing.
            secret = secret ?? "";
            var bytes = new System.Security.Cryptography.HMACSHA256(System.Text.Encoding.Default.GetBytes(secret)).ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // "x2" writes each of the 32 hash bytes as two lowercase hex digits, giving a
                // 64-character string; byte 10, for example, becomes "0a".
                sb.Append(bytes[i].ToString("x2"));
            }
            input = sb.ToString();
            return input;
        }
    }
}
