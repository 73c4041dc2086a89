/*
 * Contract to show a short message string; returns nothing.
 */
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{
    public interface ISystemToast
    {
        void DisplayToast(string message);
    }
}
