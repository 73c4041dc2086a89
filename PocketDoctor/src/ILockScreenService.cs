/*
 * Contract for a passcode lock: checks, toggling, activation, and whether locking is due.
 */
namespace PocketDoctor
{
    public interface ILockScreenService
    {
        bool HasPassCode();
        void Enable();
        void Disable();
        void Active();
        bool NeedLock();
    }
}
