/*
 * Single-method contract that triggers an app version update, taking no arguments.
 */
namespace PocketDoctor
{
    public interface IUpdateVersionApp
    {
        void UpdateAPPVersion();
    }
}
