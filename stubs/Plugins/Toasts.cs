// Stand-in for Toasts.Forms.Plugin (abstractions): written from the members PocketDoctor calls. The platform registers
// an IToastNotificator with Xamarin.Forms' DependencyService.
using System;
using System.Threading.Tasks;

namespace Toasts.Forms.Plugin.Abstractions
{
    public enum ToastNotificationType { Info, Success, Warning, Error }

    public interface IToastNotificator
    {
        /// <summary>Shows a toast for delay; true when the user tapped it.</summary>
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan delay, object context = null);
    }
}
