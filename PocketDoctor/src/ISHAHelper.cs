/*
 * Single-method contract that turns an input string and a secret into a result string.
 */
namespace PocketDoctor
{
    public interface ISHAHelper
    {
        string HMACSHA256Helper(string input, string secret);
    }
}
