/*
 * Contract to send a text body to a number; returns nothing.
 */
namespace PocketDoctor
{
    public interface ISystemSms
    {
        void SendSms(string num, string body);
    }
}
