/*
 * Declares SystemNetWork as an empty class with no members.
 */
using Android.Content;
using Android.Net;
using Xamarin.Forms;

namespace PocketDoctor.TDroid
{
    public class SystemNetWork
    {
    }
}
