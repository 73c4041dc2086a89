/*
 * Single-method contract returning the root URL as a string.
 */
namespace PocketDoctor
{
    //用于获取iOS平台下根URl
    public interface IBaseUrl
    {
        string Get();
    }
}
